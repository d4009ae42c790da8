/*
 * Resolves a CRM user id to that user's system user id and domain name. No match, and any
 * exception, returns a UsuarioCRM with default fields, so nothing is thrown to the caller.
 */
using Fenberel.Wrapper.Entidades;
using System;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;
using Fenberel.Core.Services;

namespace Fenberel.Wrapper.Negocio.CRM
{
    /// <summary>
    /// Clase para obtener información de entidades
    /// </summary>
    public class ObtenerUsuarioCRMNegocio<T, R> : CRMBaseRepository<T, R> where T : class where R : class
    {

        #region Public

        /// <summary>
        /// Obtener nombre de usuario de CRM apartir de su ID
        /// </summary>
        public Fenberel.Wrapper.Entidades.UsuarioCRM ObtenerUsuarioCRM(string MSCRMCallerID)
        {
            // Created before the try so that this default object is what a miss or a swallowed
            // exception returns.
            Fenberel.Wrapper.Entidades.UsuarioCRM user = new Fenberel.Wrapper.Entidades.UsuarioCRM();
            try
            {
                Microsoft.Xrm.Sdk.Query.QueryExpression qe = new Microsoft.Xrm.Sdk.Query.QueryExpression("systemuser");
                qe.Distinct = true;
                qe.ColumnSet.AddColumns("systemuserid", "domainname");
                qe.Criteria.AddCondition("systemuserid", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, MSCRMCallerID);

                var lstEntidades = ObtenerFiltrado(qe) as Microsoft.Xrm.Sdk.EntityCollection;

                if (lstEntidades.Entities.Count > 0)
                {
                    // Only the first row is read; a missing id column yields Guid.Empty.
                    user.systemuserid = lstEntidades[0].GetAttributeValue<Guid>("systemuserid");
                    user.domainname = lstEntidades[0].GetAttributeValue<string>("domainname");
                }

            }
            catch (Exception)
            {
            }
            return user;
        }

        #endregion
    }
}
