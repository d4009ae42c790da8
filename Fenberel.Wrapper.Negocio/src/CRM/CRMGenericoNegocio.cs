/*
 * Builds Dataverse queries, mostly over mcs_registrocorporativo, and runs them through the
 * inherited ObtenerFiltrado. Each method builds its own QueryExpression and keeps no state between
 * calls. Some methods hand back the whole EntityCollection. The others reduce it to one attribute
 * of the first returned record, or to an empty value when nothing matches. Catalogue lookups by
 * table name or by parent table return collections. Lookups by record Guid return a single
 * description or code.
 */
using System;
using Fenberel.Core.Services;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;

namespace Fenberel.Wrapper.Negocio.CRM
{
    public class CRMGenericoNegocio<T, R> : CRMBaseRepository<T, R>
        where T : class
        where R : class
    {
        /// <summary>
        /// Returns the active records (statecode 0) whose mcs_nombretabla matches any one of the
        /// seven listed table names.
        /// </summary>
        public EntityCollection ObtenerRegistrosCorporativos()
        {
            try
            {
                int estadoCodigo = 0;

                QueryExpression entidades = new QueryExpression("mcs_registrocorporativo");
                entidades.ColumnSet.AddColumns("mcs_codigo", "mcs_registrocorporativoid", "mcs_descripcion", "mcs_nombretabla");
                // The In operator takes the trailing values as a list, so a record matches if its
                // table name equals any of them.
                entidades.Criteria.AddCondition("mcs_nombretabla", ConditionOperator.In, "IDTRIBUT", "CODIDPER", "SEXOS", "PAIS", "SITLAB", "PROFESIO", "NATJURID");
                entidades.Criteria.AddCondition("statecode", ConditionOperator.Equal, estadoCodigo);

                var resultado = ObtenerFiltrado(entidades) as EntityCollection;
                return resultado;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Filters only on mcs_tablacorporativaid and adds no statecode condition, so inactive
        /// records of that table are returned too.
        /// </summary>
        public EntityCollection ObtenerTablaCorporativa(string guid)
        {
            try
            {
                QueryExpression entidades = new QueryExpression("mcs_registrocorporativo");
                entidades.ColumnSet.AddColumns("mcs_codigo", "mcs_registrocorporativoid", "mcs_descripcion", "mcs_nombretabla");
                entidades.Criteria.AddCondition("mcs_tablacorporativaid", ConditionOperator.Equal, guid);

                var resultado = ObtenerFiltrado(entidades) as EntityCollection;
                return resultado;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// descripcion is set before the try, so the caller gets an empty string on no match or on
        /// any exception. An exception includes a record that lacks mcs_descripcion, since reading
        /// a missing key from Attributes throws.
        /// </summary>
        public void ObtenerRegistrosCorporativosPorGuid(Guid id, out string descripcion)
        {
            descripcion = string.Empty;
            try
            {
                QueryExpression entidades = new QueryExpression("mcs_registrocorporativo");
                // The id is the primary key, so at most one record can match; TopCount 1 just caps
                // the request.
                entidades.TopCount = 1;
                entidades.ColumnSet.AddColumns("mcs_codigo", "mcs_registrocorporativoid", "mcs_descripcion", "mcs_nombretabla");

                // A nested filter holding the single condition; with one condition it restricts
                // the query the same way a condition on Criteria would.
                var filtro1 = new FilterExpression();
                entidades.Criteria.AddFilter(filtro1);

                filtro1.AddCondition("mcs_registrocorporativoid", ConditionOperator.Equal, id);

                var resultado = ObtenerFiltrado(entidades) as EntityCollection;

                if (resultado.Entities.Count > 0)
                {
                    descripcion = resultado.Entities[0].Attributes["mcs_descripcion"].ToString();
                }
            }
            catch (Exception)
            {              
            }
        }

        /// <summary>
        /// Same Guid lookup, but returns the attribute named by nombreAtributo. Only the four
        /// columns in the ColumnSet are retrieved, so any other name finds no key and the method
        /// returns an empty string.
        /// </summary>
        public string ObtenerRegistroCorporativoPorGuid(Guid id, string nombreAtributo)
        {
            string descripcion = string.Empty;
            try
            {
                QueryExpression entidades = new QueryExpression("mcs_registrocorporativo");
                entidades.TopCount = 1;
                entidades.ColumnSet.AddColumns("mcs_codigo", "mcs_registrocorporativoid", "mcs_descripcion", "mcs_nombretabla");

                var filtro1 = new FilterExpression();
                entidades.Criteria.AddFilter(filtro1);

                filtro1.AddCondition("mcs_registrocorporativoid", ConditionOperator.Equal, id);

                var resultado = ObtenerFiltrado(entidades) as EntityCollection;

                if (resultado.Entities.Count > 0)
                {
                    descripcion = resultado.Entities[0].Attributes[nombreAtributo].ToString();
                }
            }
            catch (Exception)
            {
            }

            return descripcion;
        }

        /// <summary>
        /// Pairs columnsFilter[i] with dataFilterValues[i] as equality conditions joined by And.
        /// For example, ["a","b"] with ["1","2"] gives a = "1" AND b = "2". An empty columnsFilter
        /// adds no conditions. dataFilterValues must be at least as long as columnsFilter,
        /// otherwise the loop throws.
        /// </summary>
        public EntityCollection ObtenerValoresDeEntidad(string entityReference, string[] columnsFilter, string[] columnsReturn, string[] dataFilterValues)
        {
            string resultado = string.Empty;

            var entidades = new QueryExpression(entityReference);
            entidades.ColumnSet.AddColumns(columnsReturn);

            entidades.Criteria = new FilterExpression();
            for (int i = 0; i < columnsFilter.Length; i++)
            {
                entidades.Criteria.AddCondition(columnsFilter[i], ConditionOperator.Equal, dataFilterValues[i]);
            }

            // The direct cast, unlike as, throws InvalidCastException when the result is not an
            // EntityCollection.
            var valores = (EntityCollection)(object)ObtenerFiltrado(entidades);

            return valores;
        }

        /// <summary>
        /// Returns the first returned record's columnReturn value as a string. It returns empty
        /// when nothing matches or the attribute is absent. No order is set, so with several
        /// matches the server decides which record comes first.
        /// </summary>
        public string ObtenerValorDeEntidad(string entityReference, string columnFilter, string columnReturn, string dataFilterValue)
        {
            string resultado = string.Empty;

            var entidades = new QueryExpression(entityReference);
            // Replacing the ColumnSet retrieves only the requested column.
            entidades.ColumnSet = new ColumnSet(columnReturn);

            entidades.Criteria = new FilterExpression();
            entidades.Criteria.AddCondition(columnFilter, ConditionOperator.Equal, dataFilterValue);

            var valores = (EntityCollection)(object)ObtenerFiltrado(entidades);

            if (valores.Entities.Count > 0)
            {
                var valor = valores.Entities[0];
                if (valor.Attributes.Contains(columnReturn))
                {
                    resultado = valor.Attributes[columnReturn].ToString();
                }
            }

            return resultado;
        }

        /// <summary>
        /// Differs from the string overload only by the bool, which is never read. A four-argument
        /// call binds to the string overload, because it needs no default argument, so callers must
        /// pass the bool to reach this one.
        /// </summary>
        public EntityReference ObtenerValorDeEntidad(string entityReference, string columnFilter, string columnReturn, string dataFilterValue, bool fieldLookut = true)
        {
            // With no match, the caller gets a new EntityReference with an empty Id rather than
            // null.
            EntityReference resultado = new EntityReference();

            var entidades = new QueryExpression(entityReference);
            entidades.ColumnSet = new ColumnSet(columnReturn);

            entidades.Criteria = new FilterExpression();
            entidades.Criteria.AddCondition(columnFilter, ConditionOperator.Equal, dataFilterValue);

            var valores = (EntityCollection)(object)ObtenerFiltrado(entidades);

            if (valores.Entities.Count > 0)
            {
                var valor = valores.Entities[0];
                if (valor.Attributes.Contains(columnReturn))
                {
                    // The column must hold a lookup; any other attribute type makes this cast
                    // throw.
                    resultado = (EntityReference)valor.Attributes[columnReturn];
                }
            }

            return resultado;
        }

        /// <summary>
        /// Reads mcs_codigo from the mcs_registrocorporativo record whose id equals
        /// entityReference.Id. The reference's LogicalName is not checked.
        /// </summary>
        private string ObtenerValorDeEntidad(EntityReference entityReference)
        {
            string resultado = string.Empty;
            QueryExpression entidades = new QueryExpression("mcs_registrocorporativo");
            entidades.ColumnSet = new ColumnSet("mcs_codigo");

            entidades.Criteria = new FilterExpression();

            entidades.Criteria.AddCondition("mcs_registrocorporativoid", ConditionOperator.Equal, entityReference.Id);

            var valores = (EntityCollection)(object)ObtenerFiltrado(entidades);

            if (valores.Entities.Count > 0)
            {
                var valor = valores.Entities[0];
                if (valor.Attributes.Contains("mcs_codigo"))
                {
                    resultado = valor.Attributes["mcs_codigo"].ToString();
                }
            }

            return resultado;
        }


    }
}
