// Stand-in for the Dynamics CRM server and its XrmTooling connector (the connector package is not
// served here and no CRM server can be had). The connection string names a JSON data file
// ("DataFile=<path>", relative to the application's base folder); its records are loaded once
// and kept in memory for the life of the process, and every call works on them.
using System;
using System.Data.Common;
using System.IO;
using System.Runtime.Serialization;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Client;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;

namespace Microsoft.Xrm.Tooling.Connector
{
    public class CrmServiceClient : IOrganizationService
    {
        private readonly AlmacenCrm almacen;

        public CrmServiceClient(string crmConnectionString)
        {
            try
            {
                DbConnectionStringBuilder datos = new DbConnectionStringBuilder { ConnectionString = crmConnectionString };
                if (!datos.ContainsKey("DataFile"))
                {
                    throw new ArgumentException("La cadena de conexión no indica DataFile.");
                }

                string archivo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ((string)datos["DataFile"]).Replace('\\', Path.DirectorySeparatorChar));
                this.almacen = AlmacenCrm.Abrir(Path.GetFullPath(archivo));
                this.IsReady = true;
            }
            catch (Exception ex)
            {
                this.LastCrmException = ex;
                this.LastCrmError = ex.Message;
            }
        }

        public bool IsReady { get; private set; }

        public string LastCrmError { get; private set; } = string.Empty;

        public Exception LastCrmException { get; private set; }

        /// <summary>
        /// Stored but never read: calls are not made on behalf of this user, unlike the real
        /// client, which impersonates it.
        /// </summary>
        public Guid CallerId { get; set; }

        /// <summary>
        /// There is no WCF proxy behind this stand-in: an unconnected one, never authenticated.
        /// </summary>
        public OrganizationServiceProxy OrganizationServiceProxy
        {
            get { return (OrganizationServiceProxy)FormatterServices.GetUninitializedObject(typeof(OrganizationServiceProxy)); }
        }

        public Guid Create(Entity entity)
        {
            return this.almacen.Crear(entity);
        }

        public Entity Retrieve(string entityName, Guid id, ColumnSet columnSet)
        {
            return this.almacen.Obtener(entityName, id, columnSet);
        }

        public void Update(Entity entity)
        {
            this.almacen.Actualizar(entity);
        }

        public void Delete(string entityName, Guid id)
        {
            this.almacen.Borrar(entityName, id);
        }

        public EntityCollection RetrieveMultiple(QueryBase query)
        {
            QueryExpression consulta = query as QueryExpression;
            if (consulta == null)
            {
                // QueryByAttribute and FetchExpression queries are refused here, though CRM
                // answers both.
                throw AlmacenCrm.Falla("Solo se admiten consultas QueryExpression.");
            }

            return this.almacen.Consultar(consulta);
        }

        public OrganizationResponse Execute(OrganizationRequest request)
        {
            if (request is RetrieveMultipleRequest)
            {
                OrganizationResponse respuesta = new RetrieveMultipleResponse();
                respuesta.Results["EntityCollection"] = this.RetrieveMultiple(((RetrieveMultipleRequest)request).Query);
                return respuesta;
            }

            if (request is CreateRequest)
            {
                OrganizationResponse respuesta = new CreateResponse();
                respuesta.Results["id"] = this.Create(((CreateRequest)request).Target);
                return respuesta;
            }

            if (request is UpdateRequest)
            {
                this.Update(((UpdateRequest)request).Target);
                return new UpdateResponse();
            }

            if (request is DeleteRequest)
            {
                EntityReference target = ((DeleteRequest)request).Target;
                this.Delete(target.LogicalName, target.Id);
                return new DeleteResponse();
            }

            if (request is ExecuteTransactionRequest)
            {
                // All or nothing: the records are restored when one request fails.
                return this.almacen.EnTransaccion(() =>
                {
                    OrganizationResponseCollection respuestas = new OrganizationResponseCollection();
                    foreach (OrganizationRequest pedido in ((ExecuteTransactionRequest)request).Requests)
                    {
                        respuestas.Add(this.Execute(pedido));
                    }

                    OrganizationResponse respuesta = new ExecuteTransactionResponse();
                    respuesta.Results["Responses"] = respuestas;
                    return respuesta;
                });
            }

            // Any other request type throws here, whereas the real client passes every request on
            // to the server.
            throw AlmacenCrm.Falla("Pedido no admitido: " + request.GetType().Name);
        }

        public void Associate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities)
        {
            throw AlmacenCrm.Falla("Associate no admitido.");
        }

        public void Disassociate(string entityName, Guid entityId, Relationship relationship, EntityReferenceCollection relatedEntities)
        {
            throw AlmacenCrm.Falla("Disassociate no admitido.");
        }
    }
}
