// Stand-in for the Dynamics CRM server (no CRM server can be had here): the records of one data
// file, kept in memory for the life of the process.
//
// Data file: { "<entity logical name>": [ { "id": "<guid>", "<attribute>": <value>, ... } ] }
// Values: a JSON string, integer, decimal number, bool or null is that value;
//   {"option": 1, "label": "GET"}                      OptionSetValue, with its formatted value
//   {"ref": "account", "id": "<guid>", "name": "x"}    EntityReference, with its name
//   {"guid": "<guid>"}, {"date": "2020-01-31T00:00:00"}, {"money": 10.5}
// A record without statecode is active (statecode 0).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Newtonsoft.Json.Linq;

namespace Microsoft.Xrm.Tooling.Connector
{
    internal partial class AlmacenCrm
    {
        private static readonly Dictionary<string, AlmacenCrm> abiertos = new Dictionary<string, AlmacenCrm>();
        private readonly object bloqueo = new object();
        private Dictionary<string, List<Entity>> tablas = new Dictionary<string, List<Entity>>();

        /// <summary>
        /// The store of that file, read the first time it is asked for.
        /// </summary>
        public static AlmacenCrm Abrir(string archivo)
        {
            lock (abiertos)
            {
                AlmacenCrm almacen;
                if (!abiertos.TryGetValue(archivo, out almacen))
                {
                    almacen = new AlmacenCrm();
                    foreach (JProperty tabla in JObject.Parse(File.ReadAllText(archivo)).Properties())
                    {
                        almacen.tablas[tabla.Name] = tabla.Value.Children<JObject>().Select(r => Leer(tabla.Name, r)).ToList();
                    }

                    abiertos[archivo] = almacen;
                }

                return almacen;
            }
        }

        public static FaultException<OrganizationServiceFault> Falla(string mensaje)
        {
            return new FaultException<OrganizationServiceFault>(new OrganizationServiceFault { Message = mensaje }, mensaje);
        }

        /// <summary>
        /// CRM checks attributes against the entity's metadata and fills system fields such as
        /// createdon; this stub stores any attribute and adds only the id attribute, named as the
        /// logical name plus "id", and a statecode of 0 when none is given.
        /// </summary>
        public Guid Crear(Entity entidad)
        {
            lock (this.bloqueo)
            {
                Entity nueva = Copiar(entidad, null);
                nueva.Id = entidad.Id == Guid.Empty ? Guid.NewGuid() : entidad.Id;
                if (this.Buscar(nueva.LogicalName, nueva.Id) != null)
                {
                    throw Falla("Ya existe un registro con ese id.");
                }

                nueva[nueva.LogicalName + "id"] = nueva.Id;
                if (!nueva.Contains("statecode"))
                {
                    nueva["statecode"] = new OptionSetValue(0);
                }

                this.Tabla(nueva.LogicalName).Add(nueva);
                return nueva.Id;
            }
        }

        public Entity Obtener(string entidad, Guid id, ColumnSet columnas)
        {
            lock (this.bloqueo)
            {
                Entity registro = this.Buscar(entidad, id);
                if (registro == null)
                {
                    throw Falla(string.Format("No existe {0} con id {1}.", entidad, id));
                }

                return Copiar(registro, columnas);
            }
        }

        /// <summary>
        /// CRM checks the attributes and sets modifiedon; this stub does neither.
        /// </summary>
        public void Actualizar(Entity entidad)
        {
            lock (this.bloqueo)
            {
                Entity registro = this.Buscar(entidad.LogicalName, entidad.Id);
                if (registro == null)
                {
                    throw Falla(string.Format("No existe {0} con id {1}.", entidad.LogicalName, entidad.Id));
                }

                foreach (KeyValuePair<string, object> atributo in entidad.Attributes)
                {
                    registro[atributo.Key] = atributo.Value;
                    registro.FormattedValues.Remove(atributo.Key);
                    if (entidad.FormattedValues.ContainsKey(atributo.Key))
                    {
                        registro.FormattedValues[atributo.Key] = entidad.FormattedValues[atributo.Key];
                    }
                }
            }
        }

        /// <summary>
        /// Only this record is removed; CRM would also apply the cascade rules of its
        /// relationships.
        /// </summary>
        public void Borrar(string entidad, Guid id)
        {
            lock (this.bloqueo)
            {
                Entity registro = this.Buscar(entidad, id);
                if (registro == null)
                {
                    throw Falla(string.Format("No existe {0} con id {1}.", entidad, id));
                }

                this.Tabla(entidad).Remove(registro);
            }
        }

        public T EnTransaccion<T>(Func<T> accion)
        {
            lock (this.bloqueo)
            {
                Dictionary<string, List<Entity>> antes = this.tablas.ToDictionary(t => t.Key, t => t.Value.Select(e => Copiar(e, null)).ToList());
                try
                {
                    return accion();
                }
                catch
                {
                    this.tablas = antes;
                    throw;
                }
            }
        }

        private List<Entity> Tabla(string entidad)
        {
            List<Entity> tabla;
            if (!this.tablas.TryGetValue(entidad, out tabla))
            {
                tabla = new List<Entity>();
                this.tablas[entidad] = tabla;
            }

            return tabla;
        }

        private Entity Buscar(string entidad, Guid id)
        {
            return this.Tabla(entidad).FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// A copy with the given columns (all when null or AllColumns) and their formatted values.
        /// </summary>
        private static Entity Copiar(Entity registro, ColumnSet columnas)
        {
            Entity copia = new Entity(registro.LogicalName, registro.Id);
            foreach (KeyValuePair<string, object> atributo in registro.Attributes)
            {
                if (columnas == null || columnas.AllColumns || columnas.Columns.Contains(atributo.Key) || atributo.Key == registro.LogicalName + "id")
                {
                    copia[atributo.Key] = atributo.Value;
                    if (registro.FormattedValues.ContainsKey(atributo.Key))
                    {
                        copia.FormattedValues[atributo.Key] = registro.FormattedValues[atributo.Key];
                    }
                }
            }

            return copia;
        }

        private static Entity Leer(string entidad, JObject fila)
        {
            Entity registro = new Entity(entidad, fila["id"] != null ? Guid.Parse((string)fila["id"]) : Guid.NewGuid());
            registro[entidad + "id"] = registro.Id;
            registro["statecode"] = new OptionSetValue(0);
            foreach (JProperty atributo in fila.Properties().Where(p => p.Name != "id"))
            {
                string etiqueta;
                registro[atributo.Name] = Valor(atributo.Value, out etiqueta);
                if (etiqueta != null)
                {
                    registro.FormattedValues[atributo.Name] = etiqueta;
                }
            }

            return registro;
        }

        private static object Valor(JToken valor, out string etiqueta)
        {
            etiqueta = null;
            JObject tipado = valor as JObject;
            if (tipado == null)
            {
                switch (valor.Type)
                {
                    case JTokenType.Null:
                        return null;
                    case JTokenType.Integer:
                        long entero = (long)valor;
                        return entero >= int.MinValue && entero <= int.MaxValue ? (object)(int)entero : entero;
                    case JTokenType.Float:
                        return (decimal)valor;
                    case JTokenType.Boolean:
                        return (bool)valor;
                    default:
                        return (string)valor;
                }
            }

            if (tipado["option"] != null)
            {
                etiqueta = (string)tipado["label"];
                return new OptionSetValue((int)tipado["option"]);
            }

            if (tipado["ref"] != null)
            {
                etiqueta = (string)tipado["name"];
                return new EntityReference((string)tipado["ref"], Guid.Parse((string)tipado["id"])) { Name = etiqueta };
            }

            if (tipado["guid"] != null)
            {
                return Guid.Parse((string)tipado["guid"]);
            }

            if (tipado["date"] != null)
            {
                return DateTime.Parse((string)tipado["date"], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }

            if (tipado["money"] != null)
            {
                return new Money((decimal)tipado["money"]);
            }

            throw new InvalidDataException("Valor no reconocido: " + tipado.ToString());
        }
    }
}
