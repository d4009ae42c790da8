/*
 * Resolves an organization id, and its type, for a CRM user identified by domain name, for use in
 * a request header's internal-organization slot. The main query joins the user through active
 * position assignments and active positions to an optional active organizational unit. The unit
 * number is preferred and the cost center is the fallback. When the join yields no row, a second
 * query reads only the user's cost center. One overload writes into a caller's header and the
 * other returns a new object, and both throw when no usable value exists.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using System;

namespace Fenberel.Wrapper.Negocio.CRM
{
    public class UsuarioNegocio<T, R> : CRMBaseRepository<T, R>
        where T : class
        where R : class
    {
        /// <summary>
        /// Writes into header.Origen.OrganizacionInterna, so the header and its nested objects must
        /// already exist.
        /// </summary>
        public void ObtenerSucursalCentrodeCostos(string domainname, EncabezadoBusRequest header)
        {
            try
            {
                string _domainname = domainname;
                int _statecode = 0;
                int _statecode_puesto = 0;
                int _statecode_UO = 0;

                QueryExpression query = new QueryExpression("systemuser");
                // TopCount 1 means that if several assignments match, only one row is read and the
                // choice is left to the server.
                query.TopCount = 1;
                query.ColumnSet.AddColumns("systemuserid", "mcs_centrocostos");
                query.Criteria.AddCondition("domainname", ConditionOperator.Equal, _domainname);

                // These are inner joins. A user without an active (statecode 0) assignment to an
                // active position produces no row and falls through to the second query.
                LinkEntity puestoUsuarioLink = query.AddLink("mcs_puestousuario", "systemuserid", "mcs_systemuserid", JoinOperator.Inner);
                puestoUsuarioLink.Columns.AddColumns("mcs_puestooperativo");
                puestoUsuarioLink.LinkCriteria.AddCondition("statecode", ConditionOperator.Equal, _statecode);

                LinkEntity puestoLink = puestoUsuarioLink.AddLink("mcs_puesto", "mcs_puestoid", "mcs_puestoid", JoinOperator.Inner);
                puestoLink.LinkCriteria.AddCondition("statecode", ConditionOperator.Equal, _statecode_puesto);

                // A left outer join with the state filter in the link criteria: a missing or
                // inactive unit keeps the row but leaves the unit number absent.
                LinkEntity unidadOrganizativaLink = puestoLink.AddLink("mcs_unidadorganizativa", "mcs_unidadorganizativaid", "mcs_unidadorganizativaid", JoinOperator.LeftOuter);
                unidadOrganizativaLink.Columns.AddColumns("mcs_nrounidadorganizativa");
                unidadOrganizativaLink.LinkCriteria.AddCondition("statecode", ConditionOperator.Equal, _statecode_UO);

                // The query goes to the base repository and its result is read as an
                // EntityCollection.
                EntityCollection temp = this.ObtenerFiltrado(query) as EntityCollection;

                string _nrounidadorganizativa = string.Empty;
                string _centroDeCostos = string.Empty;

                if (temp.Entities.Count > 0)
                {
                    // Both the plain attribute names and the alias-qualified unit number key are
                    // checked here. A row is rejected only when none of them is present.
                    if (!temp[0].Attributes.Contains("mcs_centrocostos") && !temp[0].Attributes.Contains("mcs_nrounidadorganizativa") && !temp[0].Attributes.Contains("mcs_unidadorganizativa3.mcs_nrounidadorganizativa"))
                        throw new Exception(string.Format("No hay información para el usuario {0}.", domainname));

                    if (temp[0].Attributes.Contains("mcs_centrocostos"))
                    {
                        _centroDeCostos = temp[0].GetAttributeValue<string>("mcs_centrocostos");
                    }

                    if (temp[0].Attributes.Contains("mcs_nrounidadorganizativa"))
                    {
                        _nrounidadorganizativa = temp[0].GetAttributeValue<string>("mcs_nrounidadorganizativa");
                    }
                    else if (temp[0].Attributes.Contains("mcs_unidadorganizativa3.mcs_nrounidadorganizativa"))
                    {
                        // The joined column comes back as an AliasedValue keyed by the link alias,
                        // so its Value is read and turned into text.
                        _nrounidadorganizativa = temp[0].GetAttributeValue<AliasedValue>("mcs_unidadorganizativa3.mcs_nrounidadorganizativa").Value.ToString();
                    }

                    // The unit number wins over the cost center. For example, unit "450" gives
                    // tipo "SU" and id "450"; with no unit, cost center "1200" gives "CC" and
                    // "1200".
                    if (!string.IsNullOrEmpty(_nrounidadorganizativa))
                    {
                        header.Origen.OrganizacionInterna.tipo = ObtenerCCSUPorId(_nrounidadorganizativa);
                        header.Origen.OrganizacionInterna.id = _nrounidadorganizativa;
                    }
                    else
                    {
                        // If the cost center is also absent, an empty string reaches
                        // ObtenerCCSUPorId and Convert.ToInt32 throws there.
                        header.Origen.OrganizacionInterna.tipo = ObtenerCCSUPorId(_centroDeCostos);
                        header.Origen.OrganizacionInterna.id = _centroDeCostos;
                    }
                }
                else
                {
                    // Fallback query without joins, used for users with no active assignment. Only
                    // the cost center can be read here.
                    query = new QueryExpression("systemuser");
                    query.TopCount = 1;
                    query.ColumnSet.AddColumns("systemuserid", "mcs_centrocostos");
                    query.Criteria.AddCondition("domainname", ConditionOperator.Equal, _domainname);
                    
                    temp = this.ObtenerFiltrado(query) as EntityCollection;

                    if (temp.Entities.Count > 0)
                    {
                        if (temp[0].Attributes.Contains("mcs_centrocostos"))
                        {
                            _centroDeCostos = temp[0].GetAttributeValue<string>("mcs_centrocostos");
                            header.Origen.OrganizacionInterna.tipo = ObtenerCCSUPorId(_centroDeCostos);
                            header.Origen.OrganizacionInterna.id = _centroDeCostos;
                        }
                        else
                        {
                            throw new Exception(string.Format("No hay información para el usuario {0}.", domainname));
                        }
                    }
                    else
                    {
                        // Neither query found the domain name, so no organization can be resolved.
                        throw new Exception(string.Format("No hay información para el usuario {0}.", domainname));
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Performs the same lookup and the same rules as the other overload, but returns a new
        /// object instead of writing into a header.
        /// </summary>
        public QUATEVOHeaderOrigenOrganizacionInterna ObtenerSucursalCentrodeCostos(string domainname)
        {
            QUATEVOHeaderOrigenOrganizacionInterna organizacionInterna = new QUATEVOHeaderOrigenOrganizacionInterna();
            try
            {
                string _domainname = domainname;
                int _statecode = 0;
                int _statecode_puesto = 0;
                int _statecode_UO = 0;

                QueryExpression query = new QueryExpression("systemuser");
                query.TopCount = 1;
                query.ColumnSet.AddColumns("systemuserid", "mcs_centrocostos");
                query.Criteria.AddCondition("domainname", ConditionOperator.Equal, _domainname);

                LinkEntity puestoUsuarioLink = query.AddLink("mcs_puestousuario", "systemuserid", "mcs_systemuserid", JoinOperator.Inner);
                puestoUsuarioLink.Columns.AddColumns("mcs_puestooperativo");
                puestoUsuarioLink.LinkCriteria.AddCondition("statecode", ConditionOperator.Equal, _statecode);

                LinkEntity puestoLink = puestoUsuarioLink.AddLink("mcs_puesto", "mcs_puestoid", "mcs_puestoid", JoinOperator.Inner);
                puestoLink.LinkCriteria.AddCondition("statecode", ConditionOperator.Equal, _statecode_puesto);

                LinkEntity unidadOrganizativaLink = puestoLink.AddLink("mcs_unidadorganizativa", "mcs_unidadorganizativaid", "mcs_unidadorganizativaid", JoinOperator.LeftOuter);
                unidadOrganizativaLink.Columns.AddColumns("mcs_nrounidadorganizativa");
                unidadOrganizativaLink.LinkCriteria.AddCondition("statecode", ConditionOperator.Equal, _statecode_UO);

                // The query is the same as in the header overload, so the same join and fallback
                // rules apply.
                EntityCollection temp = this.ObtenerFiltrado(query) as EntityCollection;

                string _nrounidadorganizativa = string.Empty;
                string _centroDeCostos = string.Empty;

                if (temp.Entities.Count > 0)
                {
                    if (!temp[0].Attributes.Contains("mcs_centrocostos") && !temp[0].Attributes.Contains("mcs_nrounidadorganizativa") && !temp[0].Attributes.Contains("mcs_unidadorganizativa3.mcs_nrounidadorganizativa"))
                        throw new Exception(string.Format("No hay información para el usuario {0}.", domainname));

                    if (temp[0].Attributes.Contains("mcs_centrocostos"))
                    {
                        _centroDeCostos = temp[0].GetAttributeValue<string>("mcs_centrocostos");
                    }

                    if (temp[0].Attributes.Contains("mcs_nrounidadorganizativa"))
                    {
                        _nrounidadorganizativa = temp[0].GetAttributeValue<string>("mcs_nrounidadorganizativa");
                    }
                    else if (temp[0].Attributes.Contains("mcs_unidadorganizativa3.mcs_nrounidadorganizativa"))
                    {
                        _nrounidadorganizativa = temp[0].GetAttributeValue<AliasedValue>("mcs_unidadorganizativa3.mcs_nrounidadorganizativa").Value.ToString();
                    }

                    if (!string.IsNullOrEmpty(_nrounidadorganizativa))
                    {
                        organizacionInterna.tipo = ObtenerCCSUPorId(_nrounidadorganizativa);
                        organizacionInterna.id = _nrounidadorganizativa;
                    }
                    else
                    {
                        // The cost center is used when no unit number was read, and an absent cost
                        // center leaves an empty string that fails conversion.
                        organizacionInterna.tipo = ObtenerCCSUPorId(_centroDeCostos);
                        organizacionInterna.id = _centroDeCostos;
                    }
                }
                else
                {
                    // Fallback without joins for users who have no active assignment or position.
                    query = new QueryExpression("systemuser");
                    query.TopCount = 1;
                    query.ColumnSet.AddColumns("systemuserid", "mcs_centrocostos");
                    query.Criteria.AddCondition("domainname", ConditionOperator.Equal, _domainname);

                    temp = this.ObtenerFiltrado(query) as EntityCollection;

                    if (temp.Entities.Count > 0)
                    {
                        if (temp[0].Attributes.Contains("mcs_centrocostos"))
                        {
                            _centroDeCostos = temp[0].GetAttributeValue<string>("mcs_centrocostos");
                            organizacionInterna.tipo = ObtenerCCSUPorId(_centroDeCostos);
                            organizacionInterna.id = _centroDeCostos;
                        }
                        else
                        {
                            throw new Exception(string.Format("No hay información para el usuario {0}.", domainname));
                        }
                    }
                    else
                    {
                        throw new Exception(string.Format("No hay información para el usuario {0}.", domainname));
                    }
                }                
                return organizacionInterna;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns "SU" for a number up to 999 and "CC" otherwise. For example, "999" gives "SU"
        /// and "1000" gives "CC". Empty or non-numeric text throws a FormatException, and a value
        /// beyond Int32 throws an OverflowException.
        /// </summary>
        private string ObtenerCCSUPorId(string id)
        {
            string tipo = "CC";
            int idNum = Convert.ToInt32(id);
            if (idNum <= 999)
                tipo = "SU";
            return tipo;
        }
    }
}
