/*
 * Loads the active mcs_configuracionambiente records with their seven configuration columns and
 * wraps each entity in a ConfiguracionAmbiente. An empty result is an error rather than an empty
 * list, so callers never receive a list with zero items.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Services;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Negocio.CRM
{
    public class ConfiguracionAmbienteNegocio<T, R> : CRMBaseRepository<T, R>
        where T : class
        where R : class
    {
        public List<ConfiguracionAmbiente> ObtenerConfiguracionDeAmbientes()
        {
            try
            {
                int estadoCodigo = 0;

                QueryExpression entidades = new QueryExpression("mcs_configuracionambiente");
                // Distinct asks the server to drop rows that are identical across the requested
                // columns.
                entidades.Distinct = true;
                entidades.ColumnSet.AddColumns(
                    "mcs_datosdeconfiguracion",
                    "mcs_respuesta",
                    "mcs_nombre",
                    "mcs_tipoconfiguracion",
                    "mcs_esmock",
                    "mcs_url",
                    "mcs_verbo");
                entidades.Criteria.AddCondition("statecode", ConditionOperator.Equal, estadoCodigo);
                // NoLock reads without taking shared locks, so rows being written concurrently may
                // be seen uncommitted.
                entidades.NoLock = true;

                var resultado = ObtenerFiltrado(entidades) as EntityCollection;

                if (resultado.Entities.Count > 0)
                {
                    var listaFinal = new List<ConfiguracionAmbiente>();
                    
                    foreach (var registrosCorporativo in resultado.Entities)
                    {
                        listaFinal.Add(new ConfiguracionAmbiente(registrosCorporativo));
                    }
                    return listaFinal;
                }
                // Reached only when the query returned zero records; the catch below rethrows it
                // to the caller.
                throw new Exception("No se puede obtener configuración de ambientes");
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
