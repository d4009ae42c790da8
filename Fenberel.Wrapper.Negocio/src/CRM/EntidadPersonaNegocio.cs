/*
 * Reads CRM records with QueryExpression queries run by the inherited ObtenerFiltrado, and writes
 * the results into lists or objects the caller passes in, or builds request objects from them.
 * User queries turn a domain name into an internal organization (a unit number or a cost center)
 * or into role names. Account queries match CUITs, load ingestion data, build evaluation requests
 * and fill campaign members. Product holdings are named from mcs_reptosis with one query reused
 * across items. Inactive holdings also get descriptions from two corporate tables. Three lookups
 * throw when the user or account is not found.
 */
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.InfoCliente;
using Fenberel.Wrapper.Entidades.EmpresasClienteGO;
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas;
using Fenberel.Wrapper.Entidades.Tenencias.Productos;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Messages;
using Microsoft.Xrm.Sdk.Query;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenberel.Wrapper.Negocio.CRM
{
    /// <summary>
    /// Clase para obtener información de entidades
    /// </summary>
    public class EntidadPersonaNegocio<T, R> : CRMBaseRepository<T, R> where T : class where R : class
    {
       
        #region Public

        /// <summary>
        /// Obtener Organizacion Interna
        /// </summary>
        /// <param name="domainname">Objeto Usuario</param>
        /// <param name="organizacionInterna">OtrgRef</param>
        public void ObtenerOrganizacionInterna(string domainname, List<string> organizacionInterna)
        {
            try
            {
                // The flag is bound into the link condition below, so only user posts marked as
                // operative are joined.
                bool puestoOuperativo = true;
                Microsoft.Xrm.Sdk.Query.QueryExpression qe = new Microsoft.Xrm.Sdk.Query.QueryExpression("systemuser");
                qe.Distinct = true;
                qe.ColumnSet.AddColumns("mcs_centrocostos");
                qe.Criteria.AddCondition("domainname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, domainname);

                // These are inner joins to the user post and post tables, so a user with no
                // operative post returns no rows and ends in the "no information" exception
                // instead of falling back to the cost center.
                Microsoft.Xrm.Sdk.Query.LinkEntity linkPuestoUsuario = qe.AddLink("mcs_puestousuario", "systemuserid"
                                             , "mcs_systemuserid");
                linkPuestoUsuario.LinkCriteria.AddCondition("mcs_puestooperativo", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, puestoOuperativo);

                Microsoft.Xrm.Sdk.Query.LinkEntity linkPuesto = linkPuestoUsuario.AddLink("mcs_puesto", "mcs_puestoid"
                                              , "mcs_puestoid");

                // The organizational unit is joined as left outer, so a post without a unit still
                // returns a row, but with no aliased unit number.
                Microsoft.Xrm.Sdk.Query.LinkEntity linkUnidadOrganizativa = linkPuesto.AddLink("mcs_unidadorganizativa"
                                             , "mcs_unidadorganizativaid", "mcs_unidadorganizativaid"
                                             , Microsoft.Xrm.Sdk.Query.JoinOperator.LeftOuter);
                linkUnidadOrganizativa.EntityAlias = "uo";
                linkUnidadOrganizativa.Columns.AddColumns("mcs_nrounidadorganizativa");

                var lstEntidades = ObtenerFiltrado(qe) as Microsoft.Xrm.Sdk.EntityCollection;
                // Only the first row is read; if the user has several operative posts, the unit
                // used depends on the order the query returns them.
                if (lstEntidades.Entities.Count > 0)
                {
                    // Unit number read from the linked entity through its alias, as an AliasedValue
                    // under "uo.mcs_nrounidadorganizativa".
                    var aliasOrganizacion = lstEntidades[0].GetAttributeValue<Microsoft.Xrm.Sdk.AliasedValue>("uo.mcs_nrounidadorganizativa");
                    var organizacion = aliasOrganizacion != null ? aliasOrganizacion.Value as string : null;
                    var centroCosto = lstEntidades[0].GetAttributeValue<string>("mcs_centrocostos");
                    // Two entries are appended as a type-and-value pair. For example, unit number
                    // "0123" gives ["SU", "0123"], and no unit with cost center "4410" gives
                    // ["CC", "4410"]. The caller's list is not cleared, so reusing it adds the
                    // pair after any existing entries.
                    if (!string.IsNullOrEmpty(organizacion))
                    {
                        organizacionInterna.Add("SU");
                        organizacionInterna.Add(organizacion);
                    }
                    else
                    {
                        // The cost center may itself be null and is still added, so a successful
                        // call always grows the list by two.
                        organizacionInterna.Add("CC");
                        organizacionInterna.Add(centroCosto);
                    }
                }
                else
                {
                    // Thrown inside the try, so it passes through the catch below and reaches the
                    // caller.
                    throw new Exception(string.Format("No hay información para el usuario {0}.", domainname));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Metodo que obtiene los roles de un usuario
        /// </summary>
        /// <param name="_domainname">dominio Usuario</param>
        /// <param name="listRoles">Lista resultado de roles</param>
        public void ObtenerRolesDelUsuario(string _domainname, List<string> listRoles)
        {
            try
            {
                var usuarioDomain = _domainname;

                Microsoft.Xrm.Sdk.Query.QueryExpression qe = new Microsoft.Xrm.Sdk.Query.QueryExpression("systemuser");
                qe.Distinct = true;
                qe.ColumnSet.AddColumns("domainname");
                qe.Criteria.AddCondition("domainname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, usuarioDomain);

                // The inner joins through systemuserroles to role yield one row per role. A user
                // who exists but has no roles therefore gives zero rows and the same exception as
                // an unknown user.
                Microsoft.Xrm.Sdk.Query.LinkEntity linkSystemUserRoles = qe.AddLink("systemuserroles",
                    "systemuserid", "systemuserid");

                Microsoft.Xrm.Sdk.Query.LinkEntity linkRoles = linkSystemUserRoles.AddLink("role",
                    "roleid", "roleid");

                // The alias makes each role name come back as the AliasedValue "rol.name", which
                // the loop reads.
                linkRoles.EntityAlias = "rol";
                linkRoles.Columns.AddColumns("name");

                var lstEntidades = ObtenerFiltrado(qe) as Microsoft.Xrm.Sdk.EntityCollection;


                if (lstEntidades.Entities.Count > 0)
                {
                    // Every row adds its role name, appended to the caller's list in the order the
                    // query returns them.
                    foreach (var item in lstEntidades.Entities)
                    {
                        listRoles.Add(((Microsoft.Xrm.Sdk.AliasedValue)item.GetAttributeValue<Microsoft.Xrm.Sdk.AliasedValue>("rol.name"))
                            .Value.ToString());
                    }
                }
                else
                {
                    throw new Exception(string.Format("No hay información para el usuario {0}.", _domainname));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Obtiene las Cuentas
        /// </summary>
        /// <param name="listaPersonas">Lista de cuits.</param>
        public void ObtenerEmpresasRazonSocial(List<ListaCuits> listaPersonas)
        {
            try
            {
                // State code 0 is compared against statecode, so only accounts in that state are
                // matched.
                int activoInactivo = 0;

                Microsoft.Xrm.Sdk.Query.QueryExpression qe = new Microsoft.Xrm.Sdk.Query.QueryExpression("account");
                // At most 50 accounts come back, so with more than 50 matching CUITs some list
                // entries stay unfilled.
                qe.TopCount = 50;
                qe.ColumnSet.AddColumns("mcs_numeroidentificaciontributaria", "mcs_razonsocial", "accountid");

                // All CUIT conditions go into one OR filter, which is ANDed with the state filter
                // added below. For example, CUITs A and B give (cuit = A OR cuit = B) AND
                // statecode = 0.
                Microsoft.Xrm.Sdk.Query.FilterExpression filtroSuperior = new Microsoft.Xrm.Sdk.Query.FilterExpression();
                qe.Criteria.AddFilter(filtroSuperior);
                filtroSuperior.FilterOperator = Microsoft.Xrm.Sdk.Query.LogicalOperator.Or;

                foreach (ListaCuits persona in listaPersonas)
                {
                    filtroSuperior.AddCondition("mcs_numeroidentificaciontributaria", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, persona.NumeroCuit);

                }

                Microsoft.Xrm.Sdk.Query.FilterExpression filtroDos = new Microsoft.Xrm.Sdk.Query.FilterExpression();
                qe.Criteria.AddFilter(filtroDos);
                filtroDos.AddCondition("statecode", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, activoInactivo);

                var lstEntidades = ObtenerFiltrado(qe) as Microsoft.Xrm.Sdk.EntityCollection;

                if (lstEntidades.Entities.Count > 0)
                {

                    ListaCuits cuits = new ListaCuits();
                    foreach (var item in lstEntidades.Entities)
                    {
                        // A new object per account keeps each result separate until it is merged
                        // into the input list by CUIT.
                        cuits = new ListaCuits();
                        // A missing CUIT or business name is copied as null.
                        cuits.NumeroCuit = item.GetAttributeValue<string>("mcs_numeroidentificaciontributaria");
                        cuits.RazonSocial = item.GetAttributeValue<string>("mcs_razonsocial");
                        cuits.AccountId = item.GetAttributeValue<Guid>("accountid");
                        // Writes the account id and business name back into the caller's list.
                        // Input entries with no matching account keep their earlier values.
                        CargarEntidadCuits(cuits, listaPersonas);
                    }

                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }



        /// <summary>
        /// Loads one account by host number (accountnumber) with its name, document, tax, email and
        /// phone fields and its parent branch. No match and any exception both return an Entity
        /// with no attributes, so callers cannot tell them apart.
        /// </summary>
        public Microsoft.Xrm.Sdk.Entity CargarRequestIngesta(string idHost)
        {
            // Created before the try so that this same empty entity is returned on a miss or an
            // error.
            Microsoft.Xrm.Sdk.Entity datosCliente = new Microsoft.Xrm.Sdk.Entity();
            try
            {
                string idHostClient = idHost;

                Microsoft.Xrm.Sdk.Query.QueryExpression qe = new Microsoft.Xrm.Sdk.Query.QueryExpression("account");
                qe.TopCount = 1;
                qe.ColumnSet.AddColumns("name"
                                     , "mcs_nombre"
                                     , "mcs_sucursalmadreid"
                                     , "accountnumber"
                                     , "mcs_tipoidentificaciontributariaid"
                                     , "mcs_numerodocumento"
                                     , "mcs_numeroidentificaciontributaria"
                                     , "mcs_tipodocumentoid"
                                     , "emailaddress1"
                                     , "telephone1");
                qe.Criteria.AddCondition("accountnumber", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, idHostClient);

                // The outer join keeps accounts that have no branch. No alias is set, so the
                // branch name comes back as an aliased value and not as a plain account column.
                Microsoft.Xrm.Sdk.Query.LinkEntity linkUnidadOrganizativa = qe.AddLink("mcs_unidadorganizativa"
                                                                            , "mcs_sucursalmadreid"
                                                                            , "mcs_unidadorganizativaid"
                                                                            , Microsoft.Xrm.Sdk.Query.JoinOperator.LeftOuter);
                linkUnidadOrganizativa.Columns.AddColumns("mcs_nombreunidadorganizativa");


                var cuentas = ObtenerFiltrado(qe) as Microsoft.Xrm.Sdk.EntityCollection;

                if (cuentas.Entities.Count > 0)
                {
                    datosCliente = cuentas.Entities[0];
                }

            }
            catch (Exception)
            {
            }
            return datosCliente;
        }

        /// <summary>
        /// Copies the account id and business name into the first list entry whose CUIT equals the
        /// result's CUIT. Later duplicates of that CUIT in the list stay unchanged. If two accounts
        /// share a CUIT, the one processed last overwrites the first entry.
        /// </summary>
        private void CargarEntidadCuits(ListaCuits cuits, List<ListaCuits> listaCuits)
        {
            for (int i = 0; i < listaCuits.Count; i++)
            {
                if (listaCuits[i].NumeroCuit == cuits.NumeroCuit)
                {
                    listaCuits[i].AccountId = cuits.AccountId;
                    listaCuits[i].RazonSocial = cuits.RazonSocial;
                    break;
                }
            }
        }

        /// <summary>
        /// Names each holding from mcs_reptosis by its product codes. Package mode (isPackage true
        /// and isProduct false) matches the package's product, modifier, subproduct and sector
        /// codes and writes package.product_name. Every other flag combination matches the
        /// holding's own codes plus the subsystem code and writes product_name. With isActive
        /// false, matched holdings also get removal and relation descriptions. Unmatched holdings
        /// get "S/D".
        /// </summary>
        public void ObtenerPaquetesInfoRepToSisDe(List<DatumTenencias> datumTenencias, bool isPackage, bool isProduct = false, bool isActive = true)
        {
            try
            {
                CRMGenericoNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, Microsoft.Xrm.Sdk.EntityCollection> crmTablaCorporativa
                        = new CRMGenericoNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, Microsoft.Xrm.Sdk.EntityCollection>();

                Microsoft.Xrm.Sdk.EntityCollection entityCollectionOptRem;
                Microsoft.Xrm.Sdk.EntityCollection entityCollectionRelation;
                // Both corporate tables are loaded once, before the loop. ObtenerDescription then
                // searches them in memory for each inactive holding: the first for removal
                // descriptions, the second for relation descriptions.
                entityCollectionOptRem = crmTablaCorporativa.ObtenerTablaCorporativa("25468467-5049-2c9f-e918-1b762e00475b");
                entityCollectionRelation = crmTablaCorporativa.ObtenerTablaCorporativa("466a5759-5a3c-ea11-b83a-005056001685");

                // One query object serves every holding; only its conditions change from item to
                // item.
                Microsoft.Xrm.Sdk.Query.QueryExpression qe = new Microsoft.Xrm.Sdk.Query.QueryExpression("mcs_reptosis");
                // One row is enough, because the result loop stops after the first row anyway.
                qe.TopCount = 1;
                // Package mode selects the sector column and the other modes select the subsystem
                // column, matching the conditions the loop builds.
                if (isPackage && !isProduct)
                {
                    qe.ColumnSet.AddColumns("mcs_codigoproductoid", "mcs_codigosubproductoid",
                                            "mcs_codigomodificadorid", "mcs_sectorid", "mcs_name");
                }
                else
                {
                    qe.ColumnSet.AddColumns("mcs_codigoproductoid", "mcs_codigosubproductoid",
                                            "mcs_codigomodificadorid", "mcs_codigosubsistemaid", "mcs_name");
                }

                foreach (DatumTenencias tenencias in datumTenencias)
                {
                    if (isPackage && !isProduct)
                    {
                        // Conditions target the "...idname" columns, so each lookup is matched by
                        // its display name against the code text.
                        qe.Criteria.AddCondition("mcs_codigoproductoidname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.package.nv_product_class.productCode);
                        qe.Criteria.AddCondition("mcs_codigomodificadoridname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.package.nv_product_class.modifierCode);
                        qe.Criteria.AddCondition("mcs_codigosubproductoidname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.package.nv_product_class.subproductCode);
                        qe.Criteria.AddCondition("mcs_sectoridname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.package.nv_product_class.sectorCode);
                    }
                    else if (isProduct && tenencias.package != null)
                    {
                        qe.Criteria.AddCondition("mcs_codigoproductoidname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.product_code);
                        qe.Criteria.AddCondition("mcs_codigomodificadoridname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.modifier_code);
                        qe.Criteria.AddCondition("mcs_codigosubproductoidname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.subproduct_code);
                        qe.Criteria.AddCondition("mcs_codigosubsistemaidname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.subsystem_code);
                    }
                    else
                    {
                        qe.Criteria.AddCondition("mcs_codigoproductoidname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.product_code);
                        qe.Criteria.AddCondition("mcs_codigomodificadoridname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.modifier_code);
                        qe.Criteria.AddCondition("mcs_codigosubproductoidname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.subproduct_code);
                        qe.Criteria.AddCondition("mcs_codigosubsistemaidname", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, tenencias.subsystem_code);
                    }
                    
                    var entidads = ObtenerFiltrado(qe) as Microsoft.Xrm.Sdk.EntityCollection;
                    if (entidads.Entities.Count > 0)
                    {

                        foreach (Microsoft.Xrm.Sdk.Entity item in entidads.Entities)
                        {
                            // In package mode the name goes on the package, otherwise on the
                            // holding itself. The break stops after the first row.
                            if (isPackage && !isProduct) 
                                tenencias.package.product_name = item.GetAttributeValue<string>("mcs_name").ToString();
                            else
                                tenencias.product_name = item.GetAttributeValue<string>("mcs_name").ToString();
                            break;
                        }

                        // Descriptions are filled only for inactive holdings, and only when a
                        // mcs_reptosis row matched.
                        if (!isActive)
                        {
                            // The removal key joins the product code and the removal code with a
                            // hyphen: product "12" and removal "03" look up "12-03". If either
                            // code is missing, the description is "S/D" and no lookup is made.
                            if (string.IsNullOrEmpty(tenencias.product_code) || string.IsNullOrEmpty(tenencias.account_remove_code))
                                tenencias.account_remove_description = "S/D";
                            else
                                tenencias.account_remove_description = ObtenerDescription(entityCollectionOptRem, string.Concat(tenencias.product_code, "-", tenencias.account_remove_code));

                            // The relation lookup uses the relation code alone.
                            if (string.IsNullOrEmpty(tenencias.account_relation_code))
                                tenencias.account_relation_description = "S/D";
                            else
                                tenencias.account_relation_description = ObtenerDescription(entityCollectionRelation, tenencias.account_relation_code);

                        }
                    }
                    else
                    {
                        // Same test as the match branch: package mode only when isProduct is not
                        // set.
                        if (isPackage && !isProduct)
                            tenencias.package.product_name = "S/D";
                        else
                        {
                            // Outside package mode, no match sets the name and both descriptions
                            // to "S/D", whatever the value of isActive.
                            tenencias.product_name = "S/D";
                            tenencias.account_remove_description = "S/D";
                            tenencias.account_relation_description = "S/D";
                        }
                    }

                    // Clearing is required. Conditions are ANDed, so keeping the previous
                    // holding's conditions would require both sets of codes at once, and later
                    // holdings would never match.
                    qe.Criteria.Conditions.Clear();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Scans for the first entity whose non-empty mcs_codigo text equals codigo and returns its
        /// mcs_descripcion. Returns "S/D" when nothing matches. Any exception is swallowed and also
        /// leaves "S/D", for example a matching row with no mcs_descripcion attribute.
        /// </summary>
        private string ObtenerDescription(Microsoft.Xrm.Sdk.EntityCollection entityCollection, string codigo)
        {
            string descripcion = "S/D";
            try
            {
                foreach (Microsoft.Xrm.Sdk.Entity entity in entityCollection.Entities)
                {
                    if (entity.Attributes.Contains("mcs_codigo") && entity.Attributes["mcs_codigo"] != null
                        && !string.IsNullOrEmpty(entity.Attributes["mcs_codigo"].ToString()) && entity.Attributes["mcs_codigo"].ToString() == codigo)
                    {
                        descripcion = entity.Attributes["mcs_descripcion"].ToString();
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }

            return descripcion;

        }

        /// <summary>
        /// Builds an evaluation request for the account whose accountnumber is IdPersona.
        /// TipoPersona exactly "FISICA" builds an EvaluarClienteFisicaRequest, and any other value
        /// builds an EvaluarClienteJuridicaRequest, so callers cast the returned object to the type
        /// they asked for. Throws when no account matches.
        /// </summary>
        public object ObtenerDatosPersonas(string IdPersona, string TipoPersona, int numeroSucursal)
        {
            object objResultado = null;
            try
            {
                string idPersona = IdPersona;
                Microsoft.Xrm.Sdk.Query.QueryExpression qe = new Microsoft.Xrm.Sdk.Query.QueryExpression("account");
                qe.TopCount = 1;

                // The comparison is case-sensitive, so "fisica" takes the legal-person branch.
                if (TipoPersona == "FISICA")
                {
                    qe.ColumnSet.AddColumns("accountid"
                                           , "mcs_tipopersonaid"
                                           , "mcs_tipoidentificaciontributariaid"
                                           , "mcs_numeroidentificaciontributaria"
                                           , "mcs_fechaaltacliente"
                                           , "mcs_codactividadafipid"
                                           , "mcs_cantidadpersonascargo"
                                           , "mcs_monotributocategoriaid"
                                           , "mcs_segmentoid"
                                           , "address2_postalcode"
                                           , "address2_stateorprovince"
                                           , "address2_telephone1"
                                           , "mcs_fechanacimiento"
                                           , "mcs_nacionalidadid"
                                           , "mcs_estadocivilid"
                                           , "mcs_sexoid"
                                           , "mcs_nivelestudioid"
                                           , "mcs_apellido"
                                           , "mcs_nombre"
                                           , "mcs_numerodocumento"
                                           , "mcs_profesionid"
                                           , "mcs_cargoempresaid"
                                           , "mcs_pautaingresoid"
                                           , "mcs_monto"
                                           , "mcs_marcahaberes"
                                           , "mcs_tipodocumentoid");
                }
                else
                {
                    // The legal-person column set is the natural-person set plus business name,
                    // account number and legal nature.
                    qe.ColumnSet.AddColumns("accountid"
                                          , "mcs_tipopersonaid"
                                          , "mcs_tipoidentificaciontributariaid"
                                          , "mcs_numeroidentificaciontributaria"
                                          , "mcs_fechaaltacliente"
                                          , "mcs_codactividadafipid"
                                          , "mcs_cantidadpersonascargo"
                                          , "mcs_monotributocategoriaid"
                                          , "mcs_segmentoid"
                                          , "address2_postalcode"
                                          , "address2_stateorprovince"
                                          , "address2_telephone1"
                                          , "mcs_fechanacimiento"
                                          , "mcs_nacionalidadid"
                                          , "mcs_estadocivilid"
                                          , "mcs_sexoid"
                                          , "mcs_nivelestudioid"
                                          , "mcs_apellido"
                                          , "mcs_nombre"
                                          , "mcs_numerodocumento"
                                          , "mcs_profesionid"
                                          , "mcs_cargoempresaid"
                                          , "mcs_pautaingresoid"
                                          , "mcs_monto"
                                          , "mcs_marcahaberes"
                                          , "mcs_tipodocumentoid"
                                          , "mcs_razonsocial"
                                          , "accountnumber"
                                          , "mcs_naturalezajuridica");
                }
                qe.Criteria.AddCondition("accountnumber", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, idPersona);

                var lstEntidades = ObtenerFiltrado(qe) as Microsoft.Xrm.Sdk.EntityCollection;
                CRMGenericoNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, Microsoft.Xrm.Sdk.EntityCollection> crmGenericoRegistroCorporativo
                                    = new CRMGenericoNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, Microsoft.Xrm.Sdk.EntityCollection>();
                // The corporate records are fetched before the row count is checked, so they load
                // even when the call ends in the not-found exception. They map lookup display
                // names to codes through MapearRegistrosCorporativos.
                Microsoft.Xrm.Sdk.EntityCollection lstMapeoTablasCorporativas = crmGenericoRegistroCorporativo.ObtenerRegistrosCorporativos();
                if (lstEntidades.Entities.Count > 0)
                {
                    if (TipoPersona == "FISICA")
                    {
                        EvaluarClienteFisicaRequest evaluarClienteFisicaRequest = new EvaluarClienteFisicaRequest();
                        evaluarClienteFisicaRequest.Datos = new DatosFisica();
                        evaluarClienteFisicaRequest.Datos.CanalVenta = new CanalVenta();
                        // The sales channel is fixed to "SU" with an empty point of sale; only the
                        // branch number comes from the caller.
                        evaluarClienteFisicaRequest.Datos.CanalVenta.CodigoCanal = "SU";
                        evaluarClienteFisicaRequest.Datos.CanalVenta.PuntoVenta = string.Empty;
                        evaluarClienteFisicaRequest.Datos.CanalVenta.NumeroSucursal = numeroSucursal;

                        // Only the first account is used, because the loop breaks at the end of
                        // its first pass.
                        foreach (var entidad in lstEntidades.Entities)
                        {
                            evaluarClienteFisicaRequest.Datos.PersonaEvaluar = new PersonaEvaluarFisica();
                            evaluarClienteFisicaRequest.Datos.PersonaEvaluar.DatosComunes = new DatosComunesFisica();
                            // The host id comes from the IdPersona argument, not from the record.
                            // long.Parse throws on a non-numeric value, and that exception reaches
                            // the caller.
                            evaluarClienteFisicaRequest.Datos.PersonaEvaluar.DatosComunes.IdHost = long.Parse(IdPersona);
                            // GetAttributeValue returns default(DateTime) when the field is
                            // missing, so an absent registration date is sent as "0001-01-01".
                            evaluarClienteFisicaRequest.Datos.PersonaEvaluar.DatosComunes.FechaAltaCliente = entidad.GetAttributeValue<DateTime>("mcs_fechaaltacliente").ToString("yyyy-MM-dd");

                            // A lookup named "FISICA" gives "1" and any other name gives "2". A
                            // missing lookup defaults to "1".
                            if (entidad.Attributes.Contains("mcs_tipopersonaid"))
                                evaluarClienteFisicaRequest.Datos.PersonaEvaluar.DatosComunes.TipoPersona = entidad.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("mcs_tipopersonaid").Name == "FISICA" ? "1" : "2";
                            else
                                evaluarClienteFisicaRequest.Datos.PersonaEvaluar.DatosComunes.TipoPersona = "1";

                            // Lookup fields are sent as corporate codes: the display name is
                            // mapped to mcs_codigo, and an unmapped name gives an empty string.
                            // Fields absent from the record stay unset in the request.
                            if (entidad.Attributes.Contains("mcs_tipoidentificaciontributariaid"))
                                evaluarClienteFisicaRequest.Datos.PersonaEvaluar.DatosComunes.TipoIdTributaria = MapearRegistrosCorporativos(lstMapeoTablasCorporativas, entidad.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("mcs_tipoidentificaciontributariaid").Name);
                            if (entidad.Attributes.Contains("mcs_numeroidentificaciontributaria"))
                                evaluarClienteFisicaRequest.Datos.PersonaEvaluar.DatosComunes.IdTributaria = entidad.GetAttributeValue<string>("mcs_numeroidentificaciontributaria");
                            evaluarClienteFisicaRequest.Datos.PersonaEvaluar.PersonaFisica = new PersonaFisica();
                            if (entidad.Attributes.Contains("mcs_nombre"))
                                evaluarClienteFisicaRequest.Datos.PersonaEvaluar.PersonaFisica.Nombre = entidad.GetAttributeValue<string>("mcs_nombre");
                            if (entidad.Attributes.Contains("mcs_apellido"))
                                evaluarClienteFisicaRequest.Datos.PersonaEvaluar.PersonaFisica.Apellido = entidad.GetAttributeValue<string>("mcs_apellido");
                            if (entidad.Attributes.Contains("mcs_tipodocumentoid"))
                                evaluarClienteFisicaRequest.Datos.PersonaEvaluar.PersonaFisica.TipoDocumento = MapearRegistrosCorporativos(lstMapeoTablasCorporativas, entidad.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("mcs_tipodocumentoid").Name);
                            if (entidad.Attributes.Contains("mcs_numerodocumento"))
                                evaluarClienteFisicaRequest.Datos.PersonaEvaluar.PersonaFisica.NumeroDocumento = entidad.GetAttributeValue<string>("mcs_numerodocumento");
                            if (entidad.Attributes.Contains("mcs_sexoid"))
                                evaluarClienteFisicaRequest.Datos.PersonaEvaluar.PersonaFisica.Sexo = MapearRegistrosCorporativos(lstMapeoTablasCorporativas, entidad.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("mcs_sexoid").Name);
                            if (entidad.Attributes.Contains("mcs_fechanacimiento"))
                                evaluarClienteFisicaRequest.Datos.PersonaEvaluar.PersonaFisica.FechaNacimiento = entidad.GetAttributeValue<DateTime>("mcs_fechanacimiento").ToString("yyy-MM-dd");
                            break;
                        }
                        objResultado = evaluarClienteFisicaRequest;
                    }
                    else
                    {
                        EvaluarClienteJuridicaRequest evaluarClienteJuridicaRequest = new EvaluarClienteJuridicaRequest();
                        evaluarClienteJuridicaRequest.Datos = new DatosJuridica();
                        evaluarClienteJuridicaRequest.Datos.CanalVenta = new CanalVenta();
                        evaluarClienteJuridicaRequest.Datos.CanalVenta.CodigoCanal = "SU";
                        evaluarClienteJuridicaRequest.Datos.CanalVenta.PuntoVenta = string.Empty;
                        evaluarClienteJuridicaRequest.Datos.CanalVenta.NumeroSucursal = numeroSucursal;
                        foreach (var entidad in lstEntidades.Entities)
                        {
                            evaluarClienteJuridicaRequest.Datos.PersonaEvaluar = new PersonaEvaluarJuridica();
                            evaluarClienteJuridicaRequest.Datos.PersonaEvaluar.DatosComunes = new DatosComunesJuridica();
                            evaluarClienteJuridicaRequest.Datos.PersonaEvaluar.DatosComunes.IdHost = long.Parse(IdPersona);

                            // Same rule as the natural-person branch, so a legal-person account
                            // with no type lookup is still sent as "1".
                            if (entidad.Attributes.Contains("mcs_tipopersonaid"))
                                evaluarClienteJuridicaRequest.Datos.PersonaEvaluar.DatosComunes.TipoPersona = entidad.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("mcs_tipopersonaid").Name == "FISICA" ? "1" : "2";
                            else
                                evaluarClienteJuridicaRequest.Datos.PersonaEvaluar.DatosComunes.TipoPersona = "1";

                            if (entidad.Attributes.Contains("mcs_tipoidentificaciontributariaid"))
                                evaluarClienteJuridicaRequest.Datos.PersonaEvaluar.DatosComunes.TipoIdTributaria = MapearRegistrosCorporativos(lstMapeoTablasCorporativas, entidad.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("mcs_tipoidentificaciontributariaid").Name);
                            if (entidad.Attributes.Contains("mcs_numeroidentificaciontributaria"))
                                evaluarClienteJuridicaRequest.Datos.PersonaEvaluar.DatosComunes.IdTributaria = entidad.GetAttributeValue<string>("mcs_numeroidentificaciontributaria");

                            evaluarClienteJuridicaRequest.Datos.PersonaEvaluar.PersonaJuridica = new PersonaJuridica();
                            if (entidad.Attributes.Contains("mcs_razonsocial"))
                                evaluarClienteJuridicaRequest.Datos.PersonaEvaluar.PersonaJuridica.RazonSocial = entidad.GetAttributeValue<string>("mcs_razonsocial");

                            // The incorporation date is always this fixed value; no column is read
                            // for it.
                            evaluarClienteJuridicaRequest.Datos.PersonaEvaluar.PersonaJuridica.FechaConstitucionSociedad = "1990-01-01";
                            if (entidad.Attributes.Contains("mcs_naturalezajuridica"))
                                evaluarClienteJuridicaRequest.Datos.PersonaEvaluar.PersonaJuridica.NaturalezaJuridica = MapearRegistrosCorporativos(lstMapeoTablasCorporativas, entidad.GetAttributeValue<Microsoft.Xrm.Sdk.EntityReference>("mcs_naturalezajuridica").Name);
                            break;
                        }
                        objResultado = evaluarClienteJuridicaRequest;
                    }
                }
                else
                {
                    throw new Exception(string.Format("No hay información para el usuario {0}.", IdPersona));
                }
                return objResultado;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns the mcs_codigo of the first record whose mcs_descripcion equals descripcion, or
        /// an empty string when none matches. A null descripcion matches a record without
        /// mcs_descripcion, because GetAttributeValue returns null for a missing string.
        /// </summary>
        private string MapearRegistrosCorporativos(Microsoft.Xrm.Sdk.EntityCollection ecRegistrosCorporativos, string descripcion)
        {
            string valorMapeado = string.Empty;
            try
            {
                foreach (var item in ecRegistrosCorporativos.Entities)
                {
                    // Retornar el codigo del registro corporativo.
                    if (item.GetAttributeValue<String>("mcs_descripcion") == descripcion)
                    {
                        valorMapeado = item.GetAttributeValue<String>("mcs_codigo");
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return valorMapeado;
        }

        /// <summary>
        /// Fills the campaign member's id and full name from the account whose accountnumber equals
        /// host_id. With no match the member is left unchanged and no exception is raised.
        /// </summary>
        public void ObtenerInformacionIntegranteDeCampania(DatosIntegranteDeCampania integranteDeCampania)
        {
            try
            {
                Microsoft.Xrm.Sdk.Query.QueryExpression queryAccount = new Microsoft.Xrm.Sdk.Query.QueryExpression("account");
                queryAccount.ColumnSet.AddColumns(
                    "accountid",
                    "name");

                queryAccount.TopCount = 1;
                queryAccount.Criteria.AddCondition("accountnumber", Microsoft.Xrm.Sdk.Query.ConditionOperator.Equal, integranteDeCampania.host_id);

                Microsoft.Xrm.Sdk.EntityCollection ecAccounts
                                                        = ObtenerFiltrado(queryAccount) as Microsoft.Xrm.Sdk.EntityCollection;
                if (ecAccounts != null && ecAccounts.Entities.Any())
                {
                    // The id is stored as the account Guid in text form, and the full name comes
                    // from the account's name column.
                    integranteDeCampania.id = ecAccounts.Entities.FirstOrDefault().GetAttributeValue<Guid>("accountid").ToString();
                    integranteDeCampania.nombre_completo = ecAccounts.Entities.FirstOrDefault().GetAttributeValue<String>("name").ToString();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion Public
    }
}
