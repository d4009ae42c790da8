/*
 * Looks up position data in Dataverse. ObtenerDatosEjecutivo changes the DatosEjecutivo it
 * receives. It finds the principal user assignment for the position named in puesto and writes
 * that user's full name into nombre_usuario_principal, or "-" when none is found.
 * ObtenerPuestoPorTipoDePuestoYSucursalMadre returns the positions of one organizational unit that
 * have a given position type and status reason 1. Both methods run their query through the
 * inherited ObtenerFiltrado.
 */
using System;
using System.Linq;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;

namespace Fenberel.Wrapper.Negocio.CRM
{
    public class EntidadPuestoNegocio<T, R> : CRMBaseRepository<T, R>
        where T : class
        where R : class
    {
        public void ObtenerDatosEjecutivo(DatosEjecutivo datosEjecutivo)
        {
            string puesto = datosEjecutivo.puesto;

            // An empty puesto leaves nombre_usuario_principal exactly as the caller set it.
            if (string.IsNullOrEmpty(puesto))
            {
                return;
            }

            var query = new QueryExpression("mcs_puestousuario");
            // Keeps only assignments flagged as the user's principal position.
            query.Criteria.AddCondition("mcs_puestoprincipalusuario", ConditionOperator.Equal, true);
                       
            // Inner join, so assignments without a matching system user are dropped. The read
            // further down expects this link's fullname under the alias systemuser1.
            var systemUserLink = query.AddLink(
                "systemuser",           // Nombre de la entidad System User
                "mcs_systemuserid",     // Campo relacionado en PuestoUsuario
                "systemuserid",         // Campo relacionado en SystemUser
                JoinOperator.Inner      // Tipo de join
            );
            systemUserLink.Columns.AddColumns("fullname");

            // Inner join to the position, whose name filter in LinkCriteria limits assignments to
            // the requested position.
            LinkEntity puestoLink = query.AddLink(
                "mcs_puesto", 
                    "mcs_puestoid",  
                "mcs_puestoid",         
                JoinOperator.Inner
            );
            puestoLink.LinkCriteria.AddCondition("mcs_nombrepuesto", ConditionOperator.Equal, puesto);

            // The main entity gets no columns, so the needed value arrives only as the aliased
            // fullname from the system user link.
            EntityCollection results = ObtenerFiltrado(query) as EntityCollection;

            // If several principal users hold the position, the first returned record wins; no
            // order is set.
            if (results != null && results.Entities.Any())
            {
                // Obtención del nombre completo desde el alias
                datosEjecutivo.nombre_usuario_principal = results.Entities.FirstOrDefault()
                    .GetAttributeValue<AliasedValue>("systemuser1.fullname").Value.ToString();

            }
            else
            {
                // "-" marks that no principal user was found, including a null result.
                datosEjecutivo.nombre_usuario_principal = "-";
            }
         }

        /// <summary>
        /// Matches the organizational-unit lookup against the string sucursalMadreId and the type
        /// against the Guid. It returns the collection as is, or null if the result is not an
        /// EntityCollection.
        /// </summary>
        public EntityCollection ObtenerPuestoPorTipoDePuestoYSucursalMadre(System.Guid tipoDePuesto, string sucursalMadreId)
        {
            QueryExpression entidad = new QueryExpression("mcs_puesto");
            entidad.ColumnSet.AddColumns("mcs_unidadorganizativaid", "mcs_tipopuestoid", "mcs_nombrepuesto");
            entidad.Criteria.AddCondition("mcs_unidadorganizativaid", ConditionOperator.Equal, sucursalMadreId);
            entidad.Criteria.AddCondition("statuscode", ConditionOperator.Equal, 1);
            entidad.Criteria.AddCondition("mcs_tipopuestoid", ConditionOperator.Equal, tipoDePuesto);

            return ObtenerFiltrado(entidad) as EntityCollection;
        }
    }
}
