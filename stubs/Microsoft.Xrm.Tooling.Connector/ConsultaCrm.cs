// Stand-in for the Dynamics CRM server (no CRM server can be had here): RetrieveMultiple of a
// QueryExpression over the records in memory. Columns of linked records come back as
// AliasedValue under "<alias>.<attribute>"; a link without EntityAlias takes CRM's default alias,
// its entity name followed by its position among the query's links (depth first, from 1).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;

namespace Microsoft.Xrm.Tooling.Connector
{
    internal partial class AlmacenCrm
    {
        public EntityCollection Consultar(QueryExpression consulta)
        {
            lock (this.bloqueo)
            {
                List<Vinculo> vinculos = new List<Vinculo>();
                foreach (LinkEntity link in consulta.LinkEntities)
                {
                    Enumerar(link, null, vinculos);
                }

                // Each row: the root record and, per link alias, the linked record (null when an
                // outer link found none). The criteria come after the links, as a condition may
                // name a link's alias.
                IEnumerable<Dictionary<string, Entity>> filas = this.Tabla(consulta.EntityName)
                    .Select(e => new Dictionary<string, Entity> { { string.Empty, e } });
                foreach (Vinculo vinculo in vinculos)
                {
                    filas = this.Unir(filas.ToList(), vinculo);
                }

                filas = filas.Where(f => Cumple(f[string.Empty], consulta.Criteria, f)).ToList();

                // Only the query's own OrderExpressions are applied, each keyed on the root
                // record's attribute; Orders set on a LinkEntity are ignored here, whereas CRM
                // sorts by them too.
                foreach (OrderExpression orden in consulta.Orders.Reverse())
                {
                    Func<Dictionary<string, Entity>, object> clave = f => Normalizar(Atributo(f[string.Empty], orden.AttributeName));
                    filas = orden.OrderType == OrderType.Ascending ? filas.OrderBy(clave, Comparer<object>.Create(Comparar)) : filas.OrderByDescending(clave, Comparer<object>.Create(Comparar));
                }

                List<Entity> resultado = new List<Entity>();
                HashSet<string> vistos = new HashSet<string>();
                foreach (Dictionary<string, Entity> fila in filas)
                {
                    Entity salida = Salida(consulta, vinculos, fila);
                    if (consulta.Distinct && !vistos.Add(string.Join("|", salida.Attributes.Select(a => a.Key + "=" + Normalizar(a.Value is AliasedValue ? ((AliasedValue)a.Value).Value : a.Value)))))
                    {
                        continue;
                    }

                    resultado.Add(salida);
                }

                // Paging keeps only the first PageInfo.Count rows: PageNumber and PagingCookie are
                // ignored and MoreRecords is never set. CRM instead returns the requested page and
                // reports whether more rows remain.
                int? limite = consulta.TopCount ?? (consulta.PageInfo != null && consulta.PageInfo.Count > 0 ? consulta.PageInfo.Count : (int?)null);
                EntityCollection coleccion = new EntityCollection(limite.HasValue ? resultado.Take(limite.Value).ToList() : resultado) { EntityName = consulta.EntityName };
                return coleccion;
            }
        }

        private static void Enumerar(LinkEntity link, Vinculo padre, List<Vinculo> vinculos)
        {
            Vinculo vinculo = new Vinculo
            {
                Link = link,
                Padre = padre == null ? string.Empty : padre.Alias,
                Alias = string.IsNullOrEmpty(link.EntityAlias) ? link.LinkToEntityName + (vinculos.Count + 1) : link.EntityAlias
            };
            vinculos.Add(vinculo);
            foreach (LinkEntity hijo in link.LinkEntities)
            {
                Enumerar(hijo, vinculo, vinculos);
            }
        }

        private IEnumerable<Dictionary<string, Entity>> Unir(List<Dictionary<string, Entity>> filas, Vinculo vinculo)
        {
            LinkEntity link = vinculo.Link;
            foreach (Dictionary<string, Entity> fila in filas)
            {
                Entity origen = fila[vinculo.Padre];
                List<Entity> pares = origen == null ? new List<Entity>() : this.Tabla(link.LinkToEntityName)
                    .Where(e => Iguales(Atributo(origen, link.LinkFromAttributeName), Atributo(e, link.LinkToAttributeName)) && Cumple(e, link.LinkCriteria))
                    .ToList();
                if (pares.Count == 0 && link.JoinOperator != JoinOperator.Inner)
                {
                    pares.Add(null);
                }

                foreach (Entity par in pares)
                {
                    yield return new Dictionary<string, Entity>(fila) { { vinculo.Alias, par } };
                }
            }
        }

        private static Entity Salida(QueryExpression consulta, List<Vinculo> vinculos, Dictionary<string, Entity> fila)
        {
            Entity salida = Copiar(fila[string.Empty], consulta.ColumnSet);
            foreach (Vinculo vinculo in vinculos)
            {
                Entity par = fila[vinculo.Alias];
                if (par == null)
                {
                    continue;
                }

                foreach (KeyValuePair<string, object> atributo in Copiar(par, vinculo.Link.Columns).Attributes)
                {
                    if (atributo.Key == par.LogicalName + "id" && !vinculo.Link.Columns.AllColumns && !vinculo.Link.Columns.Columns.Contains(atributo.Key))
                    {
                        continue;
                    }

                    string clave = vinculo.Alias + "." + atributo.Key;
                    salida[clave] = new AliasedValue(par.LogicalName, atributo.Key, atributo.Value);
                    if (par.FormattedValues.ContainsKey(atributo.Key))
                    {
                        salida.FormattedValues[clave] = par.FormattedValues[atributo.Key];
                    }
                }
            }

            return salida;
        }

        private static bool Cumple(Entity registro, FilterExpression filtro, Dictionary<string, Entity> fila = null)
        {
            if (filtro == null)
            {
                return true;
            }

            IEnumerable<bool> partes = filtro.Conditions.Select(c => Cumple(registro, c, fila)).Concat(filtro.Filters.Select(f => Cumple(registro, f, fila)));
            return filtro.FilterOperator == LogicalOperator.And ? partes.All(p => p) : !partes.Any() || partes.Any(p => p);
        }

        /// <summary>
        /// A condition that names an entity (a link's alias) is tested on that link's record.
        /// </summary>
        private static bool Cumple(Entity registro, ConditionExpression condicion, Dictionary<string, Entity> fila)
        {
            if (!string.IsNullOrEmpty(condicion.EntityName) && fila != null)
            {
                fila.TryGetValue(condicion.EntityName, out registro);
            }

            object valor = registro == null ? null : Atributo(registro, condicion.AttributeName);
            IEnumerable<object> valores = condicion.Values.SelectMany(v => v is IEnumerable && !(v is string) ? ((IEnumerable)v).Cast<object>() : new[] { v });
            switch (condicion.Operator)
            {
                case ConditionOperator.Equal:
                    return valores.Any(v => Iguales(valor, v));
                case ConditionOperator.NotEqual:
                    return valor != null && !valores.Any(v => Iguales(valor, v));
                case ConditionOperator.In:
                    return valores.Any(v => Iguales(valor, v));
                case ConditionOperator.NotIn:
                    return valor != null && !valores.Any(v => Iguales(valor, v));
                case ConditionOperator.Null:
                    return valor == null;
                case ConditionOperator.NotNull:
                    return valor != null;
                case ConditionOperator.Like:
                    return valor != null && valores.Any(v => Parecido(valor, v));
                case ConditionOperator.NotLike:
                    return valor != null && !valores.Any(v => Parecido(valor, v));
                // Every other operator throws here, unlike CRM, which also accepts operators such
                // as GreaterThan, LessThan, BeginsWith and the date operators.
                default:
                    throw Falla("Operador no admitido: " + condicion.Operator);
            }
        }

        /// <summary>
        /// The attribute's value; "<lookup>name" gives the name of that lookup, as in CRM.
        /// </summary>
        private static object Atributo(Entity registro, string nombre)
        {
            if (registro.Attributes.ContainsKey(nombre))
            {
                return registro[nombre];
            }

            if (nombre.EndsWith("name", StringComparison.Ordinal))
            {
                EntityReference referencia = registro.GetAttributeValue<object>(nombre.Substring(0, nombre.Length - 4)) as EntityReference;
                if (referencia != null)
                {
                    return referencia.Name;
                }
            }

            return null;
        }

        /// <summary>
        /// Option sets compare by value, lookups by id, money by amount, and texts without case.
        /// </summary>
        private static object Normalizar(object valor)
        {
            if (valor is OptionSetValue)
            {
                return ((OptionSetValue)valor).Value;
            }

            if (valor is EntityReference)
            {
                return ((EntityReference)valor).Id;
            }

            if (valor is Money)
            {
                return ((Money)valor).Value;
            }

            if (valor is Enum)
            {
                return Convert.ToInt32(valor);
            }

            return valor;
        }

        private static bool Iguales(object a, object b)
        {
            return a != null && b != null && Comparar(Normalizar(a), Normalizar(b)) == 0;
        }

        private static int Comparar(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }

            Guid ga, gb;
            if ((a is Guid || b is Guid) && Guid.TryParse(a.ToString(), out ga) && Guid.TryParse(b.ToString(), out gb))
            {
                return ga.CompareTo(gb);
            }

            if (EsNumero(a) && EsNumero(b))
            {
                return Convert.ToDecimal(a).CompareTo(Convert.ToDecimal(b));
            }

            if (a is bool && b is bool)
            {
                return ((bool)a).CompareTo((bool)b);
            }

            if (a is DateTime && b is DateTime)
            {
                return ((DateTime)a).CompareTo((DateTime)b);
            }

            return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        private static bool EsNumero(object valor)
        {
            return valor is int || valor is long || valor is decimal || valor is double;
        }

        private static bool Parecido(object valor, object patron)
        {
            string expresion = "^" + Regex.Escape(patron.ToString()).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch(valor.ToString(), expresion, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        private class Vinculo
        {
            public LinkEntity Link { get; set; }

            public string Padre { get; set; }

            public string Alias { get; set; }
        }
    }
}
