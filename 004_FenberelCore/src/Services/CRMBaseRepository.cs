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
        /// For a single Entity the result is the Guid returned by Create cast to R. A Guid is a
        /// value type, so this is always null.
        /// </summary>
        public virtual R Crear(T EntidadoEntidades)
        {
            if (EntidadoEntidades is Entity)
            {                
                return CRMAD.Instancia.Servicio.Create(EntidadoEntidades as Entity) as R;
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
        /// A single Entity is sent to Update, not deleted. Only a collection goes through
        /// BorrarEntidades.
        /// </summary>
        public virtual R Borrar(T EntidadoEntidades)
        {
            if (EntidadoEntidades is Entity)
            {
                CRMAD.Instancia.Servicio.Update(EntidadoEntidades as Entity);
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
