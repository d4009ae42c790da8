using Fenberel.Core.Connection;
using Fenberel.Core.Interfaces;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;

namespace Fenberel.Core.Services
{
    /// <summary>
    /// CRM base repository. T is either a single Entity or an EntityCollection, and anything else
    /// goes to the collection branch as null. R is the cast result, which becomes null if the types
    /// do not match.
    /// </summary>
    public abstract class CRMBaseRepository<T, R> : IGenericCRMRepository<T, R>
        where T : class
        where R : class
    {
        /// <summary>
        /// For a single Entity the Guid returned by Create is stored in its Id, and the result is
        /// that Guid cast to R, or the entity itself when R cannot hold the Guid.
        /// </summary>
        public virtual R Crear(T EntidadoEntidades)
        {
            if (EntidadoEntidades is Entity)
            {                
                Entity entidad = EntidadoEntidades as Entity;
                entidad.Id = CRMAD.Instancia.Servicio.Create(entidad);
                return (entidad.Id as R) ?? (EntidadoEntidades as R);
            }
            
            return CRMAD.Instancia.CRMLayer.CrearEntidadades(EntidadoEntidades as EntityCollection) as R;
        }
        public virtual R Actualizar(T EntidadoEntidades)
        {
            if (EntidadoEntidades is Entity)
            {
                CRMAD.Instancia.Servicio.Update(EntidadoEntidades as Entity);
                return EntidadoEntidades as R;
            }

            return CRMAD.Instancia.CRMLayer.ActualizarEntidades(EntidadoEntidades as EntityCollection) as R;
        }
        /// <summary>
        /// A single Entity is deleted directly. Only a collection goes through
        /// BorrarEntidades.
        /// </summary>
        public virtual R Borrar(T EntidadoEntidades)
        {
            if (EntidadoEntidades is Entity)
            {
                CRMAD.Instancia.Servicio.Delete((EntidadoEntidades as Entity).LogicalName, (EntidadoEntidades as Entity).Id);
                return EntidadoEntidades as R;
            }
            
            return CRMAD.Instancia.CRMLayer.BorrarEntidades(EntidadoEntidades as EntityCollection) as R;
        }

        /// <summary>
        /// Assumes the primary key attribute is named LogicalName + "id". For example, "account"
        /// gives "accountid". The argument must be an Entity, otherwise this throws
        /// NullReferenceException.
        /// </summary>
        public virtual R ObtenerPorId(T Entidad)
        {
            return CRMAD.Instancia.CRMLayer.ObtenerEntidadPorId((Entidad as Entity).LogicalName,
                                                                (Entidad as Entity).LogicalName + "id",
                                                                (Entidad as Entity).Id) as R;
        }

        public virtual R ObtenerFiltrado(QueryExpression Expresion)
        {
            return CRMAD.Instancia.CRMLayer.ObtenerColeccionEntidadQuery(Expresion) as R;
        }
        public virtual OrganizationResponse ExecuteRequest(OrganizationRequest request) 
        {
            return CRMAD.Instancia.Servicio.Execute(request);
        }
    }
}
