using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;
using Polly;
using Polly.CircuitBreaker;
using Polly.Registry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;

namespace Fenberel.Core.Connection
{
    /// <summary>
    /// Thin wrapper over IOrganizationService: every read and batch write goes through the service
    /// given to the constructor, so no method here opens or owns a connection.
    /// </summary>
    public class CrmLayer
    {
        /// <summary>
        /// Organization Service usado para contactar el CRM.
        /// </summary>
        protected IOrganizationService CrmOrganizationService { get; set; } = null;

        /// <summary>
        /// Constructor, crea una nueva instancia de la clase CrmLayer.
        /// </summary>
        /// <param name="service">Organization Service usado para contactar el CRM.</param>
        public CrmLayer(IOrganizationService service)
        {
            this.CrmOrganizationService = service;
        }

        /// <summary>
        /// Obtiene una coleccion de entidades.
        /// </summary>
        /// <param name="entityName">Nombre de la entidad.</param>
        /// <param name="entityFields">Conjunto de campos requeridos.</param>
        /// <param name="searchFields">Collección de filtros a aplicar.</param>
        /// <returns>Colección de entidades filtrada.</returns>
        public EntityCollection ObtenerColeccionEntidad(string entityName, string[] entityFields, params KeyValuePair<string, object>[] searchFields)
        {
            // Builds an equality-only query: each search pair becomes one Equal condition, and all
            // of them are joined with AND.
            QueryExpression qry = new QueryExpression(entityName);

            // A null or empty field list means all columns are returned, not none.
            if (entityFields != null && entityFields.Any())
            {
                qry.ColumnSet = new ColumnSet();
                foreach (string field in entityFields)
                {
                    qry.ColumnSet.AddColumn(field);
                }
            }
            else
            {
                qry.ColumnSet = new ColumnSet(true);
            }

            // With no search pairs no filter is added, so every record of the entity is returned.
            if (searchFields != null && searchFields.Any())
            {
                FilterExpression condition = new FilterExpression(LogicalOperator.And);
                foreach (KeyValuePair<string, object> searchField in searchFields)
                {
                    ConditionExpression conditionExpression = new ConditionExpression();
                    conditionExpression.AttributeName = searchField.Key;
                    conditionExpression.Operator = ConditionOperator.Equal;
                    // A null value is added as it stands, so the condition compares against null
                    // rather than being skipped.
                    conditionExpression.Values.Add(searchField.Value);
                    condition.AddCondition(conditionExpression);
                }
                qry.Criteria.AddFilter(condition);
            }

            // Only the first page the service returns comes back; the query sets no paging.
            var entityCollection = CrmOrganizationService.RetrieveMultiple(qry);
            if (entityCollection == null)
            {
                return null;
            }

            return entityCollection;
        }

        /// <summary>
        /// Obtiene una coleccion de entidades.
        /// </summary>
        /// <param name="entityName">Nombre de la entidad.</param>
        /// <param name="entityFields">Conjunto de campos requeridos.</param>
        /// <returns>Colección de entidades filtrada.</returns>
        protected virtual EntityCollection ObtenerColeccionEntidad(string entityName, string[] entityFields)
        {
            // An empty array rather than null, so the public overload takes its "no filters" path.
            KeyValuePair<string, object>[] searchFields = Array.CreateInstance(typeof(KeyValuePair<string, object>), 0) as KeyValuePair<string, object>[];
            return ObtenerColeccionEntidad(entityName, entityFields, searchFields);
        }

        /// <summary>
        /// Obtiene una coleccion de entidades.
        /// </summary>
        /// <param name="entityName">Nombre de la entidad.</param>
        /// <param name="searchFields">Collección de filtros a aplicar.</param>
        /// <returns>Colección de entidades filtrada.</returns>
        protected virtual EntityCollection ObtenerColeccionEntidad(string entityName, params KeyValuePair<string, object>[] searchFields)
        {
            // An empty field array makes the query return all columns.
            return ObtenerColeccionEntidad(entityName, new string[0], searchFields);
        }

        /// <summary>
        /// Obtiene una entidad filtrada.
        /// </summary>
        /// <param name="entityName">Nombre de la entidad.</param>
        /// <param name="searchFields">Collección de filtros a aplicar.</param>
        /// <returns>Entidad filtrada.</returns>
        protected virtual Entity ObtenerEntidadFiltrada(string entityName, params KeyValuePair<string, object>[] searchFields)
        {
            EntityCollection response = ObtenerColeccionEntidad(entityName, searchFields);
            if (response == null)
            {
                return null;
            }
            // When several records match, the first one in service order is returned; there is no
            // sort, so which one is not fixed.
            return response.Entities.FirstOrDefault();
        }

        /// <summary>
        /// Obtiene una coleccion de entitdades filtradas de tipo relacion.
        /// </summary>
        /// <param name="entityName">Nombre de la entidad.</param>
        /// <param name="relatedEntityName">Nombre de la entidad relacionada.</param>
        /// <param name="fieldFrom">Campo en la entidad.</param>
        /// <param name="fieldTo">Campo en entidad relacionada.</param>
        /// <param name="joinOperator">Tipo de relacion.</param>
        /// <param name="filterID">Campo de filtro.</param>
        /// <param name="filterValue">Valor de filtro.</param>
        /// <param name="entityFields">Conjunto de campos a traer.</param>
        /// <returns>Coleccion de entidades filtrada.</returns>
        public virtual EntityCollection ObtenerRelacionesEntidad(string entityName, string relatedEntityName, string fieldFrom, string fieldTo, JoinOperator joinOperator, string filterID, Guid filterValue, string[] entityFields)
        {
            // Unlike ObtenerColeccionEntidad, the column set is not replaced before adding fields,
            // so the named fields are added to the one the QueryExpression already holds.
            QueryExpression qry = new QueryExpression(entityName);

            if (entityFields != null && entityFields.Any())
            {
                foreach (string field in entityFields)
                {
                    qry.ColumnSet.AddColumn(field);
                }
            }
            else
            {
                qry.ColumnSet = new ColumnSet(true);
            }

            // The link goes from entityName.fieldFrom to relatedEntityName.fieldTo, and the Equal
            // filter on filterID applies to the linked entity, not the root one.
            LinkEntity linkedEntity = new LinkEntity(entityName, relatedEntityName, fieldFrom, fieldTo, joinOperator);
            ConditionExpression conditionExpression = new ConditionExpression(filterID, ConditionOperator.Equal, filterValue);
            linkedEntity.LinkCriteria.AddCondition(conditionExpression);
            qry.LinkEntities.Add(linkedEntity);

            var entityCollection = CrmOrganizationService.RetrieveMultiple(qry);
            if (entityCollection == null)
            {
                return null;
            }

            return entityCollection;
        }

        /// <summary>
        /// Runs a caller-built query as given; any paging or column choice is the caller's.
        /// </summary>
        public EntityCollection ObtenerColeccionEntidadQuery(QueryExpression Query)
        {
            EntityCollection entityCollection = CrmOrganizationService.RetrieveMultiple(Query);
            if (entityCollection == null)
            {
                return null;
            }
            return entityCollection;
        }

        /// <summary>
        /// Obtiene el ID del registro filtrado.
        /// </summary>
        /// <param name="entityName">Nombre de la entidad.</param>
        /// <param name="fieldName">Campo para filtrar.</param>
        /// <param name="fieldValue">Valor para filtrar.</param>
        /// <returns>Id de la entidad.</returns>
        public virtual Guid ObtenerIdEntidad(string entityName, string fieldName, string fieldValue)
        {
            // The string value is boxed as object, so the condition compares the field with a
            // string.
            return this.ObtenerIdEntidad(entityName, new KeyValuePair<string, object>(fieldName, fieldValue));
        }

        /// <summary>
        /// Obtiene el ID del registro filtrado.
        /// </summary>
        /// <param name="entityName">Nombre de la entidad.</param>
        /// <param name="searchFields">Collección de filtros a aplicar.</param>
        /// <returns>Id de la entidad.</returns>
        public virtual Guid ObtenerIdEntidad(string entityName, params KeyValuePair<string, object>[] searchFields)
        {
            EntityCollection response = ObtenerColeccionEntidad(entityName, searchFields);
            if (response == null)
            {
                return Guid.Empty;
            }
            // Gives Guid.Empty both when nothing matches and when the collection is null, so
            // callers cannot tell these cases apart.
            return response.Entities.Select(x => x.Id).FirstOrDefault();
        }

        /// <summary>
        /// Obtiene la entidad por su ID.
        /// </summary>
        /// <param name="entityName">Nombre de la entidad.</param>
        /// <param name="fieldNameId">Nombre del campo.</param>
        /// <param name="entityId">Id de la entidad.</param>
        /// <returns>Entidad filtrada.</returns>
        public virtual Entity ObtenerEntidadPorId(string entityName, string fieldNameId, Guid entityId)
        {
            return this.ObtenerEntidadPorId(entityName, fieldNameId, entityId, new string[0]);
        }

        /// <summary>
        /// Obtiene la entidad por su ID.
        /// </summary>
        /// <param name="entityName">Nombre de la entidad.</param>
        /// <param name="fieldNameId">Nombre del campo.</param>
        /// <param name="entityId">Id de la entidad.</param>
        /// <param name="entityFields">Conjunto de campos requeridos.</param>
        /// <returns>Entidad filtrada.</returns>
        public virtual Entity ObtenerEntidadPorId(string entityName, string fieldNameId, Guid entityId, string[] entityFields)
        {
            // The filter is on fieldNameId, not on the entity's primary id, so the caller must
            // name the id attribute.
            var response = ObtenerColeccionEntidad(entityName, entityFields, new KeyValuePair<string, object>(fieldNameId, entityId));
            if (response == null)
            {
                return null;
            }
            return response.Entities.FirstOrDefault();
        }

        /// <summary>
        /// Obtiene la coleccion de entidades filtrada por un fetchxml.
        /// </summary>
        /// <param name="fetch">fetchxml a buscar</param>
        /// <returns>Coleccion de entidades filtrada.</returns>
        public virtual EntityCollection ObtenerEntidadPorFetchXML(string fetch)
        {
            RetrieveMultipleRequest req = new RetrieveMultipleRequest() { Query = new FetchExpression(fetch) };
            // The cast assumes the service answers a RetrieveMultipleRequest with a
            // RetrieveMultipleResponse.
            RetrieveMultipleResponse resp = (RetrieveMultipleResponse)CrmOrganizationService.Execute(req);

            return resp.EntityCollection;
        }

        /// <summary>
        /// Crea Entidades en CRM en modo Batch
        /// </summary>
        /// <param name="Entidades">Coleccion de entidades a crear</param>
        /// <returns>Respuesta de la ejecución del Batch.</returns>
        public virtual ExecuteTransactionResponse CrearEntidadades(EntityCollection Entidades)
        {

            // All creates go in one ExecuteTransactionRequest, so they commit together or fail
            // together.
            ExecuteTransactionRequest multiReq = null;

            multiReq = new ExecuteTransactionRequest()
            {
                Requests = new OrganizationRequestCollection()
            };

            // Request order follows collection order, and the response items come back in that
            // same order.
            for (int i = 0; i < Entidades.Entities.Count; i++)
            {
                CreateRequest request = new CreateRequest
                {
                    Target = Entidades[i],
                };
                multiReq.Requests.Add(request);
            }

            try
            {

                return (ExecuteTransactionResponse)this.CrmOrganizationService.Execute(multiReq);
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                // A batch-size fault is reported only when the server's MaxBatchSize is below the
                // number of requests sent; any other fault becomes a generic error with the
                // message of the fault.
                if (ex.Detail.ErrorDetails.Contains("MaxBatchSize") && Convert.ToInt32(ex.Detail.ErrorDetails["MaxBatchSize"]) < multiReq.Requests.Count)
                {
                    // The new exception holds no inner exception, so the fault detail and stack
                    // are not carried on.
                    throw new Exception("Se ha excedido el tamaño maximo del batch");
                }
                else
                {
                    throw new Exception("Hubo un errore al insertar " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Actualizar entidades en CRM en modo Batch
        /// </summary>
        /// <param name="Entidades">Coleccion de entidades a actualizar</param>
        /// <returns>Respuesta de la ejecución del Batch.</returns>
        public virtual ExecuteTransactionResponse ActualizarEntidades(EntityCollection Entidades)
        {

            ExecuteTransactionRequest multiReq = null;

            multiReq = new ExecuteTransactionRequest()
            {
                Requests = new OrganizationRequestCollection()
            };

            // Same single-transaction rule as the create batch: every update succeeds or none
            // does.
            for (int i = 0; i < Entidades.Entities.Count; i++)
            {
                UpdateRequest request = new UpdateRequest
                {
                    Target = Entidades[i],
                };
                multiReq.Requests.Add(request);
            }

            try
            {

                return (ExecuteTransactionResponse)this.CrmOrganizationService.Execute(multiReq);
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                if (ex.Detail.ErrorDetails.Contains("MaxBatchSize") && Convert.ToInt32(ex.Detail.ErrorDetails["MaxBatchSize"]) < multiReq.Requests.Count)
                {
                    throw new Exception("Se ha excedido el tamaño maximo del batch");
                }
                else
                {
                    throw new Exception("Hubo un errore al actualizar las entidades " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Eliminar entidades en CRM en modo Batch
        /// </summary>
        /// <param name="Entidades">Coleccion de entidades a eliminar</param>
        /// <returns>Respuesta de la ejecución del Batch.</returns>
        public virtual ExecuteTransactionResponse BorrarEntidades(EntityCollection Entidades)
        {

            ExecuteTransactionRequest multiReq = null;

            multiReq = new ExecuteTransactionRequest()
            {
                Requests = new OrganizationRequestCollection()
            };
            // Each entity is turned into a reference, so only its logical name and Id have to be
            // set.
            for (int i = 0; i < Entidades.Entities.Count; i++)
            {
                DeleteRequest request = new DeleteRequest
                {
                    Target = Entidades[i].ToEntityReference(),
                };
                multiReq.Requests.Add(request);
            }

            try
            {
                return (ExecuteTransactionResponse)this.CrmOrganizationService.Execute(multiReq);
            }
            catch (System.ServiceModel.FaultException<Microsoft.Xrm.Sdk.OrganizationServiceFault> ex)
            {
                // Same fault mapping as the create and update batches.
                if (ex.Detail.ErrorDetails.Contains("MaxBatchSize") && Convert.ToInt32(ex.Detail.ErrorDetails["MaxBatchSize"]) < multiReq.Requests.Count)
                {
                    throw new Exception("Se ha excedido el tamaño maximo del batch");
                }
                else
                {
                    throw new Exception("Hubo un errore al eliminar las entidades " + ex.Message);
                }
            }
        }
    }
}
