using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Enums;
using Microsoft.Xrm.Sdk;
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Negocio.CRM
{
    public class EntidadGestionDeAprobacionNegocio<T, R> : CRMBaseRepository<T, R> where T : class where R : class
    {
        /// <summary>
        /// Only PresolicitudDeDatosPersonales creates a record; any other type does nothing and
        /// raises no error.
        /// </summary>
        public void RegistroDeAprobacionPorProceso(TipoGestionDeAprobacionEnum tipoGestion, Dictionary<string, object> parametros)
        {
            AttributeCollection atributos = new AttributeCollection();
            switch (tipoGestion)
            {
                case TipoGestionDeAprobacionEnum.PresolicitudDeDatosPersonales:
                    foreach (var cambio in parametros)
                    {
                        // Each dictionary key becomes a field name; a duplicate key cannot arrive
                        // because the source is a Dictionary.
                        atributos.Add(cambio.Key, cambio.Value);
                    }
                    CrearRegistro(atributos);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Funcion para realizar Create
        /// Necesita un keyValues que es una lista que contendrá todos los campos de la regla que vayamos
        /// a poblar, escritos en minúscula
        /// </summary>
        /// <param name="keyValuePairs"> Lista de campos de la regla por keyValue</param>
        private void CrearRegistro(AttributeCollection keyValuePairs)
        {
            try
            {
                Entity nuevoRegistro = new Entity("mcs_gestionaprobacion");
                if (keyValuePairs.Keys.Count == 0)
                {
                    throw new Exception("No se han indicado ningún campo.");
                }
                foreach (var item in keyValuePairs)
                {
                    nuevoRegistro.Attributes.Add(item);
                }
                base.Crear(nuevoRegistro as T);
            }
            catch (Exception e)
            {
                throw new Exception("Error al intentar crear nuevo registro en la entidad.", e);
            }
        }
    }
}
