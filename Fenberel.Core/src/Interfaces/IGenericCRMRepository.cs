using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;

namespace Fenberel.Core.Interfaces
{
    /// <summary>
    /// CRM repositories: T is an Entity or an EntityCollection, R the result.
    /// </summary>
    public interface IGenericCRMRepository<T, R>
        where T : class
        where R : class
    {
        R Crear(T EntidadoEntidades);

        R Actualizar(T EntidadoEntidades);

        R Borrar(T EntidadoEntidades);

        R ObtenerPorId(T Entidad);

        R ObtenerFiltrado(QueryExpression Expresion);

        OrganizationResponse ExecuteRequest(OrganizationRequest request);
    }
}
