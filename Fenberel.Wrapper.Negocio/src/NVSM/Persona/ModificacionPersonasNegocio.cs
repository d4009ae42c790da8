/*
 * Reads a customer from a replica service, swaps catalog reference ids for CRM labels, and sends
 * per-section updates built from JSON templates. For reading, ObtenerEntidadDesdeReplica calls
 * ObtenerReplica, which resolves the user's organization, calls Ejecutar and parses the body into
 * an individual or company object; a Cargar method then rewrites that object in place. For
 * writing, CrearRequestANVSM fills a template from ObtenerJsonTemplate with values passed through
 * EscaparJson, and ModificarCliente sends that body with Ejecutar and lets EvaluarRespuesta
 * classify the answer. Both paths read the inherited Ambiente and log through the optional
 * DataLogInterno, whose message id is copied onto the responses.
 */
using System;
using System.Linq;
using Fenberel.Services;
using Fenberel.Wrapper.Entidades;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Fisica;
using Fenberel.Wrapper.Entidades.BUS.Personas;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Juridica;
using Fenberel.Wrapper.Negocio.CRM;
using Newtonsoft.Json;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Response;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Request;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Domain;
using Serilog.Events;

namespace Fenberel.Wrapper.Negocio.NVSM.Persona
{
    /// <summary>
    /// Ambiente and both Ejecutar overloads are inherited from NVSMBaseRepository. Each constructor
    /// must set Ambiente, because ObtenerReplica and ModificarCliente read its URL and
    /// ObtenerJsonTemplate reads its Datosdeconfiguracion.
    /// </summary>
    public class ModificacionPersonasNegocio : NVSMBaseRepository
    {
        /// <summary>
        /// Optional logger shared by every method of one instance. When it is null, every log call
        /// is skipped: the ?. operator also skips evaluating its arguments, so
        /// DataLogInterno.objLogueo inside them is never read. The message id copies are guarded by
        /// explicit null checks instead.
        /// </summary>
        private DataLogInterno DataLogInterno;

        /// <summary>
        /// Builds an instance without logging. DataLogInterno stays null, so no method copies a log
        /// message id onto its response.
        /// </summary>
        public ModificacionPersonasNegocio(ConfiguracionAmbiente configuracion)
        {
            this.Ambiente = configuracion;
        }

        /// <summary>
        /// Builds an instance that logs each step to the given logger. Every call made on this
        /// instance uses the same logger object, and so the same objLogueo.MessageId.
        /// </summary>
        public ModificacionPersonasNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
        }

        /// <summary>
        /// Reads a customer from the replica, records whether the core system answered "00", and
        /// replaces catalog ids with readable labels. tipoPersona must be exactly "FISICA" for an
        /// individual; any other value is treated as a company.
        /// </summary>
        public ModificacionPersonaResponse ObtenerEntidadDesdeReplica(string idPersona, string tipoPersona, UsuarioCRM usuarioCRM)
        {
            // Marks the start of the call in the log. The matching end entry is written in the
            // finally block on both the success path and the error path.
            this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio ObtenerEntidadDesdeReplica."), LogEventLevel.Information);
            // Created before the try so that the finally block can stamp it. The code below reads
            // response.Resultado.MessageId before it replaces Resultado, so this constructor must
            // leave Resultado non-null.
            ModificacionPersonaResponse response = new ModificacionPersonaResponse(tipoPersona);
            try
            {
                
                // Receives an individual or company object typed as object. The casts below choose
                // the concrete type from tipoPersona, so ObtenerReplica must get the same
                // tipoPersona that is tested here.
                response.ModificacionPersona = ObtenerReplica(idPersona, tipoPersona, usuarioCRM);
                if (response.ModificacionPersona != null)
                {
                    // The return code "00" is the only one marked valid. The message id already on
                    // the response is carried into the new Resultado so it is not lost.
                    if (tipoPersona == "FISICA")
                    {
                        // Example: a codigoRetorno of "00" gives Valido true, while "01", an empty
                        // string or null give Valido false. Codigo and Descripcion are copied as
                        // received in every case.
                        response.Resultado = new ResultadoPersona()
                        {
                            Codigo = ((ModificacionPersonaFisica)response.ModificacionPersona).codigoRetorno,
                            Descripcion = ((ModificacionPersonaFisica)response.ModificacionPersona).descripcionResponse,
                            Valido = (((ModificacionPersonaFisica)response.ModificacionPersona).codigoRetorno == "00") ? true : false,
                            MessageId = response.Resultado.MessageId
                        };

                    }
                    else
                    {
                        // Same mapping for a company. Any tipoPersona other than "FISICA" reaches
                        // this branch, including "fisica" in lower case or null, because == on
                        // strings is an ordinal, case-sensitive comparison.
                        response.Resultado = new ResultadoPersona()
                        {
                            Codigo = ((ModificacionPersonaJuridica)response.ModificacionPersona).codigoRetorno,
                            Descripcion = ((ModificacionPersonaJuridica)response.ModificacionPersona).descripcionResponse,
                            Valido = (((ModificacionPersonaJuridica)response.ModificacionPersona).codigoRetorno == "00") ? true : false,
                            MessageId = response.Resultado.MessageId
                        };
                    }
                }

                // Label loading runs even when ObtenerReplica returned null. The result flows to
                // the Cargar methods, which dereference their argument.
                if (tipoPersona == "FISICA")
                {
                    // A plain reference cast: it passes null through, and it throws
                    // InvalidCastException when the object is not a ModificacionPersonaFisica. The
                    // catch below logs and rethrows that exception.
                    CargarRegistrosCorporativosFisicas((ModificacionPersonaFisica)response.ModificacionPersona);
                }
                else
                {
                    // The Cargar methods change the object held in response.ModificacionPersona
                    // through its reference, so the caller receives labels where the replica sent
                    // bare ids.
                    CargarRegistrosCorporativosJuridica((ModificacionPersonaJuridica)response.ModificacionPersona);
                }
                
            }
            catch (Exception ex)
            {
                // Failures from ObtenerReplica, from a cast or from the Cargar methods all land
                // here. ObtenerReplica has already logged its own errors, so a failure there
                // produces two error entries in the log.
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ModificacionPersonasNegocio).Name}", TipoLog.Error), LogEventLevel.Error, ex);
                // Rethrown with the same message. The finally block still stamps the message id
                // and logs the end of the call.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Overwrites any message id already on Resultado with the logger's id. With a
                // logger, the caller can then match the response to the log entries of this call.
                if (DataLogInterno != null) response.Resultado.MessageId = this.DataLogInterno.objLogueo.MessageId;
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin ObtenerEntidadDesdeReplica."), LogEventLevel.Information);
            }

            // Reached only when no exception escaped. On failure, the caller receives the wrapped
            // exception instead of this response.
            return response;

        }

        /// <summary>
        /// Calls the replica service and returns the typed person object built by
        /// ModificacionPersonaResponse from the JSON text. The returned object is a
        /// ModificacionPersonaFisica or a ModificacionPersonaJuridica, depending on tipoPersona.
        /// </summary>
        private object ObtenerReplica(string idPersona, string tipoPersona, UsuarioCRM usuarioCRM)
        {
            // Stays null only if the parsed body yields no person object. Every exception is
            // rethrown rather than returning this default.
            object response = null;

            
            try
            {
                // A new helper is created on each call. Here it is used only to resolve the user's
                // internal organization.
                UsuarioNegocio<QueryExpression, EntityCollection> usuarioNegocio = new UsuarioNegocio
                        <QueryExpression, EntityCollection>();

                // Resolves the branch and cost centre from the CRM user's domain name. usuarioCRM
                // must be non-null, and tipo and id are read from the result without checks, so a
                // null result throws NullReferenceException, which is logged and rethrown below.
                QUATEVOHeaderOrigenOrganizacionInterna organizacionInterna = usuarioNegocio.ObtenerSucursalCentrodeCostos(usuarioCRM.domainname);

                #region log-url-invocacion
                // This URL is built only for the log; Ejecutar receives the same four values
                // separately. Placeholder order: {0} person id, {1} file number, {2} organization
                // type, {3} organization id.
                string url = Ambiente.URL
                    .Replace("{0}", idPersona)
                    .Replace("{1}", usuarioCRM.legajo)
                    .Replace("{2}", organizacionInterna.tipo)
                    .Replace("{3}", organizacionInterna.id);

                // Logs the filled URL as the call's input data. Replace treats each placeholder as
                // literal text, and a null value deletes it; for example, a null legajo turns {1}
                // into nothing.
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.DatosEntrada), LogEventLevel.Information);
                #endregion
                #region log-invocacion
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);
                // Passes the four values used for the logged URL in the same order: person id,
                // file number, organization type, organization id. All four are strings, so
                // swapping tipo and id would still compile and would go unnoticed.
                string responseSrv = Ejecutar(idPersona, usuarioCRM.legajo, organizacionInterna.tipo, organizacionInterna.id);
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Finalicé la invocación al servicio"), LogEventLevel.Information);
                #endregion
                #region log-response
                // The raw body is logged before it is parsed, so a body that fails to parse is
                // still recorded.
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(responseSrv, TipoLog.DatosSalida), LogEventLevel.Information);
                #endregion
                #region log-deserealize-response
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Voy a deserializar el response"), LogEventLevel.Information);
                // Parsing and re-serializing the body normalizes its formatting before it is
                // mapped. Invalid JSON throws here and is logged and rethrown below.
                object responseObject = JsonConvert.DeserializeObject(responseSrv);
                #endregion
                // The normalized JSON text and tipoPersona go to ModificacionPersonaResponse,
                // which builds the typed object. Only its ModificacionPersona property is kept,
                // and the rest of that temporary response is dropped.
                response = new ModificacionPersonaResponse(tipoPersona, responseObject.ToString()).ModificacionPersona;

            }
            catch (Exception ex)
            {
                // Logs the failure with the exception attached. ObtenerEntidadDesdeReplica logs
                // the same failure again after the rethrow.
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ModificacionPersonasNegocio).Name}", TipoLog.Error), LogEventLevel.Error, ex);
                // The wrapper keeps the original message text for callers and holds the original
                // exception, with its stack trace, as InnerException.
                throw new Exception(ex.Message, ex);
            }


            return response;
        }

        /// <summary>
        /// Replaces each catalog reference with its label. Each field follows the same rule: a
        /// null, empty or all-zero mcs_ref_id, or an id with no label in the catalog, sets the
        /// field to null, so later code can treat null as "no usable value". An mcs_ref_id that is
        /// not a GUID makes new Guid throw FormatException.
        /// </summary>
        private void CargarRegistrosCorporativosFisicas(ModificacionPersonaFisica modificacionPersonaFisica)
        {
            // Output buffer shared by every lookup below. Each ObtenerRegistrosCorporativosPorGuid
            // call assigns it before it is read.
            string label = string.Empty;
            // One CRM helper serves all lookups of this call. A record with N usable catalog ids
            // therefore causes N lookups on the same helper.
            CRMGenericoNegocio<QueryExpression, EntityCollection> cRMGenericoNegocio = new CRMGenericoNegocio<QueryExpression, EntityCollection>();

            // The date is reformatted to yyyy-MM-dd so the request template receives a fixed
            // format. DateTime.Parse uses the current culture, so an ambiguous input such as
            // 03/04/1990 is read according to the server's settings. An empty or null date is
            // left as received.
            if (modificacionPersonaFisica.datosPersona != null && !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.fechaNacimiento))
            {
                // Example: "1990-12-31T00:00:00" becomes "1990-12-31", and any time of day is
                // dropped. Text that DateTime.Parse cannot read throws FormatException here,
                // before any catalog field is touched, and ObtenerEntidadDesdeReplica logs and
                // rethrows it.
                modificacionPersonaFisica.datosPersona.fechaNacimiento = DateTime.Parse(modificacionPersonaFisica.datosPersona.fechaNacimiento).ToString("yyyy-MM-dd");
            }

            // When datosPersona is null, the date step above and every catalog field in this block
            // are skipped, and the method moves on to the activity block.
            if (modificacionPersonaFisica.datosPersona != null)
            {
                // The && chain reads mcs_ref_id only after the object is known to be non-null.
                // Example: an object whose mcs_ref_id is null or "" goes to the else branch and
                // becomes null, with no lookup. documentoTipo's id later feeds {7} of the
                // individual DATOSBASICOS request.
                if (modificacionPersonaFisica.datosPersona.documentoTipo != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.documentoTipo.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.documentoTipo.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    // label is an out parameter, so every call overwrites it. A label from a
                    // previous field cannot leak into the next one.
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.documentoTipo.mcs_ref_id),
                        out label);

                    // Only name is overwritten. mcs_ref_id keeps the received id, which is the
                    // value the update templates send back.
                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.documentoTipo.name = label;
                    }
                    else
                    {
                        // A lookup that finds no label removes the whole object, not just its
                        // name, so a later read of documentoTipo.mcs_ref_id throws
                        // NullReferenceException.
                        modificacionPersonaFisica.datosPersona.documentoTipo = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.documentoTipo = null;
                }


                // idActividadPrincipal, like each field below, costs one CRM lookup when its id
                // passes the checks; an empty id costs none.
                if (modificacionPersonaFisica.datosPersona.idActividadPrincipal != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idActividadPrincipal.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idActividadPrincipal.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idActividadPrincipal.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idActividadPrincipal.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idActividadPrincipal = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idActividadPrincipal = null;
                }


                // idCondicionImpositivaGanancias feeds placeholder {6} of the individual
                // DATOSIMPOSITIVOS request, which reads it without a null check.
                if (modificacionPersonaFisica.datosPersona.idCondicionImpositivaGanancias != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idCondicionImpositivaGanancias.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idCondicionImpositivaGanancias.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idCondicionImpositivaGanancias.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idCondicionImpositivaGanancias.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idCondicionImpositivaGanancias = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idCondicionImpositivaGanancias = null;
                }

                // idCondicionImpositivaIBR feeds placeholder {8} of the individual
                // DATOSIMPOSITIVOS request.
                if (modificacionPersonaFisica.datosPersona.idCondicionImpositivaIBR != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idCondicionImpositivaIBR.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idCondicionImpositivaIBR.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idCondicionImpositivaIBR.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idCondicionImpositivaIBR.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idCondicionImpositivaIBR = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idCondicionImpositivaIBR = null;
                }

                // idCondicionImpositivaIVA feeds placeholder {7} of the individual
                // DATOSIMPOSITIVOS request.
                if (modificacionPersonaFisica.datosPersona.idCondicionImpositivaIVA != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idCondicionImpositivaIVA.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idCondicionImpositivaIVA.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idCondicionImpositivaIVA.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idCondicionImpositivaIVA.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idCondicionImpositivaIVA = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idCondicionImpositivaIVA = null;
                }
                // identificacionTributariaTipo is read for placeholder {4} in both the
                // DATOSBASICOS and the DATOSIMPOSITIVOS individual templates.
                if (modificacionPersonaFisica.datosPersona.identificacionTributariaTipo != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.identificacionTributariaTipo.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.identificacionTributariaTipo.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.identificacionTributariaTipo.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.identificacionTributariaTipo.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.identificacionTributariaTipo = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.identificacionTributariaTipo = null;
                }
                // idEstadoCivil feeds placeholder {14} of the individual DATOSBASICOS request.
                if (modificacionPersonaFisica.datosPersona.idEstadoCivil != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idEstadoCivil.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idEstadoCivil.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idEstadoCivil.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idEstadoCivil.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idEstadoCivil = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idEstadoCivil = null;
                }
                // idNacionalidad feeds placeholder {12} of the individual DATOSBASICOS request.
                if (modificacionPersonaFisica.datosPersona.idNacionalidad != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idNacionalidad.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idNacionalidad.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idNacionalidad.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idNacionalidad.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idNacionalidad = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idNacionalidad = null;
                }
                // idPais feeds placeholder {11} of the individual DATOSBASICOS request. It is
                // separate from domicilio.codigoPais, which the DOMICILIOS request sends as {13}.
                if (modificacionPersonaFisica.datosPersona.idPais != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idPais.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idPais.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idPais.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idPais.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idPais = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idPais = null;
                }
                // Unlike the other fields, idProfesion has no else branch: an empty or all-zero id
                // leaves it as received instead of null. Only a lookup that finds no label nulls
                // it.
                if (modificacionPersonaFisica.datosPersona.idProfesion != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idProfesion.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idProfesion.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idProfesion.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idProfesion.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idProfesion = null;
                    }

                }

                // idRelacionVivienda and idSituacionLaboral become null on an empty id, as the tax
                // fields do. Only idProfesion, above, is left as received in that case.
                if (modificacionPersonaFisica.datosPersona.idRelacionVivienda != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idRelacionVivienda.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idRelacionVivienda.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idRelacionVivienda.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idRelacionVivienda.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idRelacionVivienda = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idRelacionVivienda = null;
                }
                // idSexo feeds placeholder {10} of the individual DATOSBASICOS request.
                if (modificacionPersonaFisica.datosPersona.idSexo != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idSexo.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idSexo.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idSexo.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idSexo.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idSexo = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idSexo = null;
                }
                if (modificacionPersonaFisica.datosPersona.idSituacionLaboral != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idSituacionLaboral.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosPersona.idSituacionLaboral.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idSituacionLaboral.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idSituacionLaboral.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idSituacionLaboral = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idSituacionLaboral = null;
                }

                // idJurisdiccionIBR feeds placeholder {9} of the individual DATOSIMPOSITIVOS
                // request, which reads it without a null check.
                if (modificacionPersonaFisica.datosPersona.idJurisdiccionIBR != null &&
                !string.IsNullOrEmpty(modificacionPersonaFisica.datosPersona.idJurisdiccionIBR.mcs_ref_id) &&
                !modificacionPersonaFisica.datosPersona.idJurisdiccionIBR.mcs_ref_id
                .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosPersona.idJurisdiccionIBR.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosPersona.idJurisdiccionIBR.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosPersona.idJurisdiccionIBR = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosPersona.idJurisdiccionIBR = null;
                }
            }

            // Activity and commercial blocks are optional; when a block is absent, none of its
            // fields are touched.
            if (modificacionPersonaFisica.datosActividadAFIP != null)
            {
                if (modificacionPersonaFisica.datosActividadAFIP.actividadEspecificaSecundaria != null &&
                !string.IsNullOrEmpty(modificacionPersonaFisica.datosActividadAFIP.actividadEspecificaSecundaria.mcs_ref_id) &&
                    !modificacionPersonaFisica.datosActividadAFIP.actividadEspecificaSecundaria.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosActividadAFIP.actividadEspecificaSecundaria.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosActividadAFIP.actividadEspecificaSecundaria.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosActividadAFIP.actividadEspecificaSecundaria = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosActividadAFIP.actividadEspecificaSecundaria = null;
                }

                if (modificacionPersonaFisica.datosActividadAFIP.codigoActividadPrincipalAFIP != null &&
                !string.IsNullOrEmpty(modificacionPersonaFisica.datosActividadAFIP.codigoActividadPrincipalAFIP.mcs_ref_id) &&
                !modificacionPersonaFisica.datosActividadAFIP.codigoActividadPrincipalAFIP.mcs_ref_id
                .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosActividadAFIP.codigoActividadPrincipalAFIP.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosActividadAFIP.codigoActividadPrincipalAFIP.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosActividadAFIP.codigoActividadPrincipalAFIP = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosActividadAFIP.codigoActividadPrincipalAFIP = null;
                }
            }

            // When datosComerciales is present, each of its three catalog fields ends with a label
            // or null; when it is absent, nothing in it is touched.
            if (modificacionPersonaFisica.datosComerciales != null)
            {
                if (modificacionPersonaFisica.datosComerciales.idActividadMonotributo != null &&
                !string.IsNullOrEmpty(modificacionPersonaFisica.datosComerciales.idActividadMonotributo.mcs_ref_id) &&
                !modificacionPersonaFisica.datosComerciales.idActividadMonotributo.mcs_ref_id
                .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosComerciales.idActividadMonotributo.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosComerciales.idActividadMonotributo.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosComerciales.idActividadMonotributo = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosComerciales.idActividadMonotributo = null;
                }

                if (modificacionPersonaFisica.datosComerciales.idNivelEstudio != null &&
                !string.IsNullOrEmpty(modificacionPersonaFisica.datosComerciales.idNivelEstudio.mcs_ref_id) &&
                !modificacionPersonaFisica.datosComerciales.idNivelEstudio.mcs_ref_id
                .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosComerciales.idNivelEstudio.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosComerciales.idNivelEstudio.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosComerciales.idNivelEstudio = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosComerciales.idNivelEstudio = null;
                }

                if (modificacionPersonaFisica.datosComerciales.idPautaIngreso != null &&
                !string.IsNullOrEmpty(modificacionPersonaFisica.datosComerciales.idPautaIngreso.mcs_ref_id) &&
                !modificacionPersonaFisica.datosComerciales.idPautaIngreso.mcs_ref_id
                .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.datosComerciales.idPautaIngreso.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.datosComerciales.idPautaIngreso.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.datosComerciales.idPautaIngreso = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.datosComerciales.idPautaIngreso = null;
                }
            }

            // Address catalog fields follow the same null-on-missing rule. The DOMICILIOS request
            // later reads codigoUsoPersona, codigoPostal, codigoProvincia and codigoPais without
            // null checks.
            if (modificacionPersonaFisica.domicilio != null)
            {
                // codigoUsoPersona feeds placeholder {4} of the DOMICILIOS request.
                if (modificacionPersonaFisica.domicilio.codigoUsoPersona != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.domicilio.codigoUsoPersona.mcs_ref_id) &&
                    !modificacionPersonaFisica.domicilio.codigoUsoPersona.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.domicilio.codigoUsoPersona.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.domicilio.codigoUsoPersona.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.domicilio.codigoUsoPersona = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.domicilio.codigoUsoPersona = null;
                }

                // codigoPais feeds placeholder {13} of the DOMICILIOS request.
                if (modificacionPersonaFisica.domicilio.codigoPais != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.domicilio.codigoPais.mcs_ref_id) &&
                    !modificacionPersonaFisica.domicilio.codigoPais.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.domicilio.codigoPais.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.domicilio.codigoPais.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.domicilio.codigoPais = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.domicilio.codigoPais = null;
                }

                // The DOMICILIOS request sends codigoPostal's mcs_ref_id, not its label, as {10},
                // after the dash handling in CrearRequestANVSM.
                if (modificacionPersonaFisica.domicilio.codigoPostal != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.domicilio.codigoPostal.mcs_ref_id) &&
                    !modificacionPersonaFisica.domicilio.codigoPostal.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.domicilio.codigoPostal.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.domicilio.codigoPostal.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.domicilio.codigoPostal = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.domicilio.codigoPostal = null;
                }

                // codigoProvincia feeds placeholder {12} of the DOMICILIOS request.
                if (modificacionPersonaFisica.domicilio.codigoProvincia != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.domicilio.codigoProvincia.mcs_ref_id) &&
                    !modificacionPersonaFisica.domicilio.codigoProvincia.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.domicilio.codigoProvincia.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.domicilio.codigoProvincia.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.domicilio.codigoProvincia = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.domicilio.codigoProvincia = null;
                }

                // localidad's id is sent as {11} only for companies. An individual's DOMICILIOS
                // request reads nombreLocalidad instead, so that request never reads this field.
                if (modificacionPersonaFisica.domicilio.localidad != null &&
                    !string.IsNullOrEmpty(modificacionPersonaFisica.domicilio.localidad.mcs_ref_id) &&
                    !modificacionPersonaFisica.domicilio.localidad.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersonaFisica.domicilio.localidad.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersonaFisica.domicilio.localidad.name = label;
                    }
                    else
                    {
                        modificacionPersonaFisica.domicilio.localidad = null;
                    }

                }
                else
                {
                    modificacionPersonaFisica.domicilio.localidad = null;
                }
            }
        }

        /// <summary>
        /// Company counterpart of CargarRegistrosCorporativosFisicas, with the same rule: each
        /// catalog field is left with a label or set to null. Unlike the individual version, it
        /// does not reformat any date.
        /// </summary>
        private void CargarRegistrosCorporativosJuridica(ModificacionPersonaJuridica modificacionPersona)
        {
            // Same label buffer as in the individual version: each lookup overwrites it before it
            // is read.
            string label = string.Empty;
            CRMGenericoNegocio<QueryExpression, EntityCollection> cRMGenericoNegocio = new CRMGenericoNegocio<QueryExpression, EntityCollection>();

            // sectorContable sits on the company object itself, so it is handled first and outside
            // any block check. modificacionPersona itself must be non-null.
            if (modificacionPersona.sectorContable != null &&
                    !string.IsNullOrEmpty(modificacionPersona.sectorContable.mcs_ref_id) &&
                    !modificacionPersona.sectorContable.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
            {
                cRMGenericoNegocio
                    .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.sectorContable.mcs_ref_id),
                    out label);

                if (!string.IsNullOrEmpty(label))
                {
                    modificacionPersona.sectorContable.name = label;
                }
                else
                {
                    modificacionPersona.sectorContable = null;
                }

            }
            else
            {
                modificacionPersona.sectorContable = null;
            }

            // The company's datosPersona block holds the tax and legal-form fields and
            // marcaPracticaAjuste. When it is null, all of them are left untouched.
            if (modificacionPersona.datosPersona != null)
            {
                // identificacionTributariaTipo feeds {6} of the company DATOSBASICOS request and
                // {4} of the company DATOSIMPOSITIVOS request, and both read it without a null
                // check.
                if (modificacionPersona.datosPersona.identificacionTributariaTipo != null &&
                    !string.IsNullOrEmpty(modificacionPersona.datosPersona.identificacionTributariaTipo.mcs_ref_id) &&
                    !modificacionPersona.datosPersona.identificacionTributariaTipo.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.datosPersona.identificacionTributariaTipo.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.datosPersona.identificacionTributariaTipo.name = label;
                    }
                    else
                    {
                        modificacionPersona.datosPersona.identificacionTributariaTipo = null;
                    }

                }
                else
                {
                    modificacionPersona.datosPersona.identificacionTributariaTipo = null;
                }

                if (modificacionPersona.datosPersona.actividadEspecifica != null &&
                    !string.IsNullOrEmpty(modificacionPersona.datosPersona.actividadEspecifica.mcs_ref_id) &&
                    !modificacionPersona.datosPersona.actividadEspecifica.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.datosPersona.actividadEspecifica.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.datosPersona.actividadEspecifica.name = label;
                    }
                    else
                    {
                        modificacionPersona.datosPersona.actividadEspecifica = null;
                    }

                }
                else
                {
                    modificacionPersona.datosPersona.actividadEspecifica = null;
                }

                // The three tax conditions for income tax, IVA and IBR feed {6}, {7} and {8} of
                // the company DATOSIMPOSITIVOS request, in that order.
                if (modificacionPersona.datosPersona.idCondicionImpositivaGanancias != null &&
                    !string.IsNullOrEmpty(modificacionPersona.datosPersona.idCondicionImpositivaGanancias.mcs_ref_id) &&
                    !modificacionPersona.datosPersona.idCondicionImpositivaGanancias.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.datosPersona.idCondicionImpositivaGanancias.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.datosPersona.idCondicionImpositivaGanancias.name = label;
                    }
                    else
                    {
                        modificacionPersona.datosPersona.idCondicionImpositivaGanancias = null;
                    }

                }
                else
                {
                    modificacionPersona.datosPersona.idCondicionImpositivaGanancias = null;
                }

                if (modificacionPersona.datosPersona.idCondicionImpositivaIVA != null &&
                    !string.IsNullOrEmpty(modificacionPersona.datosPersona.idCondicionImpositivaIVA.mcs_ref_id) &&
                    !modificacionPersona.datosPersona.idCondicionImpositivaIVA.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.datosPersona.idCondicionImpositivaIVA.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.datosPersona.idCondicionImpositivaIVA.name = label;
                    }
                    else
                    {
                        modificacionPersona.datosPersona.idCondicionImpositivaIVA = null;
                    }

                }
                else
                {
                    modificacionPersona.datosPersona.idCondicionImpositivaIVA = null;
                }

                if (modificacionPersona.datosPersona.idCondicionImpositivaIBR != null &&
                    !string.IsNullOrEmpty(modificacionPersona.datosPersona.idCondicionImpositivaIBR.mcs_ref_id) &&
                    !modificacionPersona.datosPersona.idCondicionImpositivaIBR.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.datosPersona.idCondicionImpositivaIBR.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.datosPersona.idCondicionImpositivaIBR.name = label;
                    }
                    else
                    {
                        modificacionPersona.datosPersona.idCondicionImpositivaIBR = null;
                    }

                }
                else
                {
                    modificacionPersona.datosPersona.idCondicionImpositivaIBR = null;
                }

                // idJurisdiccionIBR is optional in the company DATOSBASICOS request, where null
                // blanks {8}. DATOSIMPOSITIVOS reads it as {9} with no null check.
                if (modificacionPersona.datosPersona.idJurisdiccionIBR != null &&
                !string.IsNullOrEmpty(modificacionPersona.datosPersona.idJurisdiccionIBR.mcs_ref_id) &&
                !modificacionPersona.datosPersona.idJurisdiccionIBR.mcs_ref_id
                .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.datosPersona.idJurisdiccionIBR.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.datosPersona.idJurisdiccionIBR.name = label;
                    }
                    else
                    {
                        modificacionPersona.datosPersona.idJurisdiccionIBR = null;
                    }

                }
                else
                {
                    modificacionPersona.datosPersona.idJurisdiccionIBR = null;
                }

                // naturalezaJuridica feeds {7} of the company DATOSBASICOS request and {10} of
                // DATOSIMPOSITIVOS, and both read it without a null check.
                if (modificacionPersona.datosPersona.naturalezaJuridica != null &&
                    !string.IsNullOrEmpty(modificacionPersona.datosPersona.naturalezaJuridica.mcs_ref_id) &&
                    !modificacionPersona.datosPersona.naturalezaJuridica.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.datosPersona.naturalezaJuridica.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.datosPersona.naturalezaJuridica.name = label;
                    }
                    else
                    {
                        modificacionPersona.datosPersona.naturalezaJuridica = null;
                    }

                }
                else
                {
                    modificacionPersona.datosPersona.naturalezaJuridica = null;
                }
                // Turns the received flag into the value sent back later: "1" maps to 803750000,
                // and any other non-empty text maps to 803750001. Null or empty becomes
                // string.Empty rather than null.
                if (modificacionPersona.datosPersona.marcaPracticaAjuste != null &&
                    !string.IsNullOrEmpty(modificacionPersona.datosPersona.marcaPracticaAjuste))
                {
                    // Example: "1" becomes "803750000", while "0", "2" or "S" all become
                    // "803750001".
                    long providerId = 0;

                    if (modificacionPersona.datosPersona.marcaPracticaAjuste == "1")
                    {
                        providerId = 803750000;
                    }
                    else
                    {
                        providerId = 803750001;
                    }

                    // long.ToString writes plain digits, so the stored text is the nine-digit
                    // number with no separators.
                    modificacionPersona.datosPersona.marcaPracticaAjuste = providerId.ToString();
                }
                else
                {
                    // An empty string reaches the company DATOSIMPOSITIVOS request as {14}, and
                    // EscaparJson passes it through as an empty value.
                    modificacionPersona.datosPersona.marcaPracticaAjuste = string.Empty;
                }
            }

            // The company address has the same five catalog fields as the individual one, and the
            // company DOMICILIOS request reads the mcs_ref_id of all five.
            if (modificacionPersona.domicilio != null)
            {
                if (modificacionPersona.domicilio.codigoUsoPersona != null &&
                    !string.IsNullOrEmpty(modificacionPersona.domicilio.codigoUsoPersona.mcs_ref_id) &&
                    !modificacionPersona.domicilio.codigoUsoPersona.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.domicilio.codigoUsoPersona.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.domicilio.codigoUsoPersona.name = label;
                    }
                    else
                    {
                        modificacionPersona.domicilio.codigoUsoPersona = null;
                    }

                }
                else
                {
                    modificacionPersona.domicilio.codigoUsoPersona = null;
                }

                if (modificacionPersona.domicilio.codigoPais != null &&
                    !string.IsNullOrEmpty(modificacionPersona.domicilio.codigoPais.mcs_ref_id) &&
                    !modificacionPersona.domicilio.codigoPais.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.domicilio.codigoPais.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.domicilio.codigoPais.name = label;
                    }
                    else
                    {
                        modificacionPersona.domicilio.codigoPais = null;
                    }

                }
                else
                {
                    modificacionPersona.domicilio.codigoPais = null;
                }

                if (modificacionPersona.domicilio.codigoPostal != null &&
                    !string.IsNullOrEmpty(modificacionPersona.domicilio.codigoPostal.mcs_ref_id) &&
                    !modificacionPersona.domicilio.codigoPostal.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.domicilio.codigoPostal.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.domicilio.codigoPostal.name = label;
                    }
                    else
                    {
                        modificacionPersona.domicilio.codigoPostal = null;
                    }

                }
                else
                {
                    modificacionPersona.domicilio.codigoPostal = null;
                }

                if (modificacionPersona.domicilio.codigoProvincia != null &&
                    !string.IsNullOrEmpty(modificacionPersona.domicilio.codigoProvincia.mcs_ref_id) &&
                    !modificacionPersona.domicilio.codigoProvincia.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.domicilio.codigoProvincia.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.domicilio.codigoProvincia.name = label;
                    }
                    else
                    {
                        modificacionPersona.domicilio.codigoProvincia = null;
                    }

                }
                else
                {
                    modificacionPersona.domicilio.codigoProvincia = null;
                }

                if (modificacionPersona.domicilio.localidad != null &&
                    !string.IsNullOrEmpty(modificacionPersona.domicilio.localidad.mcs_ref_id) &&
                    !modificacionPersona.domicilio.localidad.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
                {
                    cRMGenericoNegocio
                        .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.domicilio.localidad.mcs_ref_id),
                        out label);

                    if (!string.IsNullOrEmpty(label))
                    {
                        modificacionPersona.domicilio.localidad.name = label;
                    }
                    else
                    {
                        modificacionPersona.domicilio.localidad = null;
                    }

                }
                else
                {
                    modificacionPersona.domicilio.localidad = null;
                }
            }

            // jurisdiccion is resolved only when datosOrganizacion exists. With no organization
            // block, nothing is created, so datosOrganizacion stays null.
            if (modificacionPersona.datosOrganizacion != null &&
                    modificacionPersona.datosOrganizacion.jurisdiccion != null &&
                    !string.IsNullOrEmpty(modificacionPersona.datosOrganizacion.jurisdiccion.mcs_ref_id) &&
                    !modificacionPersona.datosOrganizacion.jurisdiccion.mcs_ref_id
                    .Equals("00000000-0000-0000-0000-000000000000"))
            {
                // datosOrganizacion.jurisdiccion is read as {13} of the company DATOSBASICOS
                // request, which accepts null, and as {16} of DATOSIMPOSITIVOS, which does not.
                cRMGenericoNegocio
                    .ObtenerRegistrosCorporativosPorGuid(new Guid(modificacionPersona.datosOrganizacion.jurisdiccion.mcs_ref_id),
                    out label);

                if (!string.IsNullOrEmpty(label))
                {
                    modificacionPersona.datosOrganizacion.jurisdiccion.name = label;
                }
                else
                {
                    modificacionPersona.datosOrganizacion.jurisdiccion = null;
                }

            }
            else if (modificacionPersona.datosOrganizacion != null)
            {
                modificacionPersona.datosOrganizacion.jurisdiccion = null;
            }
        }

        /// <summary>
        /// Sends one section update for a customer and returns the core system's verdict. The
        /// endpoint is Ambiente.URL as configured; unlike the read path, this URL has no
        /// placeholders.
        /// </summary>
        public ResponseNVSM ModificarCliente(ModificacionPersonasRequest request, UsuarioCRM usuarioCRM)
        {
            // Default result, replaced by EvaluarRespuesta on success. On failure only the finally
            // block touches it, and then it is discarded with the exception.
            ResponseNVSM response = new ResponseNVSM();
            // Only logged. The call below passes nothing but the request body to Ejecutar.
            string url = Ambiente.URL;

            #region log-parameters
            // Logged before the try, so the URL is recorded even when resolving the organization
            // fails.
            this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"{url}", TipoLog.DatosEntrada), LogEventLevel.Information);
            #endregion

            try
            {
                UsuarioNegocio<QueryExpression, EntityCollection> usuarioNegocio = new UsuarioNegocio
                        <QueryExpression, EntityCollection>();

                // usuarioCRM must be non-null here. The result is passed on without a check, so a
                // null organization fails inside CrearRequestANVSM when it reads id or tipo.
                QUATEVOHeaderOrigenOrganizacionInterna organizacionInterna = usuarioNegocio.ObtenerSucursalCentrodeCostos(usuarioCRM.domainname);

                // The user's branch and cost centre are resolved from their domain name first,
                // because every template needs the organization id and type.
                string requestA = CrearRequestANVSM(request, usuarioCRM, organizacionInterna);

                #region log-url
                // Logs the complete filled body, after escaping, as the operation's input.
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(requestA, TipoLog.DatosEntradaOperaciones), LogEventLevel.Information);
                #endregion
                #region log-invocacion
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);
                // Sends the filled body and returns the raw response text, which is logged before
                // it is classified.
                string responseSrv = Ejecutar(requestA);
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Finalicé la invocación al servicio"), LogEventLevel.Information);
                #endregion
                #region log-response
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(responseSrv, TipoLog.DatosSalida), LogEventLevel.Information);
                #endregion
                #region log-deserealize-response
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Voy a deserializar el response"), LogEventLevel.Information);
                #endregion
                // EvaluarRespuesta turns the raw text into codigo, descripcion and valido. Any
                // parse failure there lands in the catch below.
                response = EvaluarRespuesta(responseSrv);
            }
            catch (Exception ex)
            {
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ModificacionPersonasNegocio).Name}", TipoLog.Error), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // The message id is copied in finally so that it is set on the path that returns;
                // it ties the response to the log entries of this call.
                if (DataLogInterno != null) response.messageId = this.DataLogInterno.objLogueo.MessageId;
                // The end entry is written on both paths; after a failure it follows the error
                // entry.
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.DatosEntrada), LogEventLevel.Information);
            }

            return response;

        }

        /// <summary>
        /// Builds the body of the update request for one section by plain text substitution of {n}
        /// placeholders in the configured template. It does not serialize an object graph, so each
        /// placeholder's quoting comes from the template. A section that matches no case returns an
        /// empty string.
        /// </summary>
        private string CrearRequestANVSM(ModificacionPersonasRequest request, UsuarioCRM usuarioCRM, QUATEVOHeaderOrigenOrganizacionInterna organizacionInterna)
        {
            // Stays empty when request.Seccion matches no case, and that empty string is returned.
            string response = string.Empty;
            this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio de Mapero de Request."), LogEventLevel.Information);
            try
            {
                // seccion selects the template only. The switch and the key strings removed below
                // use request.Seccion, except in the two company branches that load a J template,
                // which remove the J key.
                string seccion = request.Seccion;
                // Companies use their own templates for basic and tax data, stored under the
                // section name plus "J". The switch below still branches on the original section
                // name.
                if(request.TipoPersona == "JURIDICA" && (request.Seccion == "DATOSBASICOS" || request.Seccion == "DATOSIMPOSITIVOS"))
                {
                    // Example: TipoPersona "JURIDICA" with Seccion "DATOSIMPOSITIVOS" loads the
                    // "DATOSIMPOSITIVOSJ" template, while a company's TELEFONOS or DOMICILIOS uses
                    // the shared template. The comparison is case-sensitive, so only the exact
                    // text "JURIDICA" selects a J template.
                    seccion = request.Seccion + "J";
                }

                // Obtengo el template
                string jsonTemplate = ObtenerJsonTemplate(seccion);

                // Placeholders {1} to {3} are always the user's file number (legajo) and the
                // internal organization's id and type, in that order. The {0}–{3} order in this
                // switch is the reverse of the URL in ObtenerReplica, where {2} is the type and
                // {3} the id.
                switch (request.Seccion)
                {
                    // Casts request.Request to ModificacionPersonaFisica without checking
                    // TipoPersona. A company object here throws InvalidCastException, which the
                    // catch logs and rethrows.
                    case "CORREOELECTRONICO":
                        response = jsonTemplate.Replace("{0}", EscaparJson(((ModificacionPersonaFisica)request.Request).accountnumber));
                        response = response.Replace("{1}", EscaparJson(usuarioCRM.legajo));
                        response = response.Replace("{2}", EscaparJson(organizacionInterna.id));
                        response = response.Replace("{3}", EscaparJson(organizacionInterna.tipo));
                        // correoElectronico is escaped, so a quote or backslash in the address
                        // cannot end the JSON string early.
                        response = response.Replace("{4}", EscaparJson(((ModificacionPersonaFisica)request.Request).correoElectronico));
                        // Removes the section key so that the body is only the object. The text to
                        // remove must match the template exactly, including the single space after
                        // the colon.
                        response = response.Replace("\"CORREOELECTRONICO\": ", "");
                        break;
                    case "TELEFONOS":
                        // Template for one phone entry. celular and prioridad are unquoted, so
                        // they go in as a JSON boolean and number, while fax is fixed to false.
                        string jsonTLF = "{\"codigoPais\":\"{0}\",\"codigoArea\":\"{1}\",\"numeroTelefono\":\"{2}\",\"codigoUso\":\"{3}\",\"celular\":{4},\"fax\":false,\"prioridad\":{5},\"interno\":\"{6}\"}";
                        // Collects the phone entries. It must start empty, because the join below
                        // tests for an empty string to decide whether a comma is needed.
                        string strTelefonos = string.Empty;

                        if (request.TipoPersona == "FISICA")
                        {
                            // The account number goes in before the loop. The phone list itself is
                            // spliced into {4} only after {1} to {3} are filled.
                            response = jsonTemplate.Replace("{0}", EscaparJson(((ModificacionPersonaFisica)request.Request).accountnumber));
                            // telefonos must be non-null. An empty list skips the loop and leaves
                            // strTelefonos empty.
                            foreach (var item_t in ((ModificacionPersonaFisica)request.Request).telefonos)
                            {
                                // A missing country or area code becomes an empty string. By
                                // contrast, a null number, usage code or extension passes through
                                // EscaparJson as null, and the placeholder is then deleted, which
                                // has the same empty-string effect.
                                string jsonTemp = jsonTLF.Replace("{0}", (item_t.codigoPais == null) ? "" : EscaparJson(item_t.codigoPais));
                                jsonTemp = jsonTemp.Replace("{1}", (item_t.codigoArea == null) ? "" : EscaparJson(item_t.codigoArea));
                                jsonTemp = jsonTemp.Replace("{2}", EscaparJson(item_t.numeroTelefono));
                                jsonTemp = jsonTemp.Replace("{3}", EscaparJson(item_t.codigoUso));
                                // celular is a bool written as the bare JSON literal true or
                                // false.
                                jsonTemp = jsonTemp.Replace("{4}", (item_t.celular ? "true" : "false"));
                                jsonTemp = jsonTemp.Replace("{6}", EscaparJson(item_t.interno));
                                // Example entry: codigoPais null, codigoArea "11", numeroTelefono
                                // "5555", codigoUso "X", celular true, prioridad 1 and interno
                                // null give
                                // {"codigoPais":"","codigoArea":"11","numeroTelefono":"5555","codigoUso":"X","celular":true,"fax":false,"prioridad":1,"interno":""}.
                                jsonTemp = jsonTemp.Replace("{5}", item_t.prioridad.ToString());
                                // Joins the entries with commas to form the inside of a JSON
                                // array. With no phones the list stays empty.
                                if (string.IsNullOrEmpty(strTelefonos))
                                {
                                    strTelefonos = jsonTemp;
                                }
                                else
                                {
                                    // Example: entries A and B end as "A,B", with no leading or
                                    // trailing comma.
                                    strTelefonos += "," + jsonTemp;
                                }
                            }
                        }
                        else
                        {
                            // The company branch builds the same entries from
                            // ModificacionPersonaJuridica. Any TipoPersona other than "FISICA"
                            // lands here.
                            response = jsonTemplate.Replace("{0}", EscaparJson(((ModificacionPersonaJuridica)request.Request).accountnumber));
                            foreach (var item_t in ((ModificacionPersonaJuridica)request.Request).telefonos)
                            {
                                string jsonTemp = jsonTLF.Replace("{0}", (item_t.codigoPais == null) ? "" : EscaparJson(item_t.codigoPais));
                                jsonTemp = jsonTemp.Replace("{1}", (item_t.codigoArea == null) ? "" : EscaparJson(item_t.codigoArea));
                                jsonTemp = jsonTemp.Replace("{2}", EscaparJson(item_t.numeroTelefono));
                                jsonTemp = jsonTemp.Replace("{3}", EscaparJson(item_t.codigoUso));
                                jsonTemp = jsonTemp.Replace("{4}", (item_t.celular ? "true" : "false"));
                                jsonTemp = jsonTemp.Replace("{6}", EscaparJson(item_t.interno));
                                jsonTemp = jsonTemp.Replace("{5}", item_t.prioridad.ToString());
                                if (string.IsNullOrEmpty(strTelefonos))
                                {
                                    strTelefonos = jsonTemp;
                                }
                                else
                                {
                                    strTelefonos += "," + jsonTemp;
                                }
                            }

                        }

                        // These are filled after {0} and before the phone list goes in, so text
                        // inside phone values is never scanned for these placeholders.
                        response = response.Replace("{1}", EscaparJson(usuarioCRM.legajo));
                        response = response.Replace("{2}", EscaparJson(organizacionInterna.id));
                        response = response.Replace("{3}", EscaparJson(organizacionInterna.tipo));
                        // The quotes around {4} are replaced together with the placeholder, so the
                        // template's "{4}" becomes the raw comma-separated entries. The template
                        // is expected to wrap {4} in brackets for this to be an array.
                        response = response.Replace("\"{4}\"", strTelefonos);
                        response = response.Replace("\"TELEFONOS\": ", "");
                        break;
                    case "DATOSBASICOS":
                        // TipoPersona is compared with "FISICA" only. Any other value takes the
                        // company branch, whose cast then requires a ModificacionPersonaJuridica.
                        if (request.TipoPersona == "FISICA")
                        { // Persona fisica
                            response = jsonTemplate.Replace("{0}", EscaparJson(((ModificacionPersonaFisica)request.Request).accountnumber));
                            // These lookups read mcs_ref_id straight off the catalog objects, so
                            // each of them must be non-null here.
                            // CargarRegistrosCorporativosFisicas sets such objects to null when
                            // their code is empty or has no label.
                            response = response.Replace("{4}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.identificacionTributariaTipo.mcs_ref_id));
                            response = response.Replace("{5}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.identificacionTributariaNumero));
                            response = response.Replace("{6}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.documentoNumero));
                            response = response.Replace("{7}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.documentoTipo.mcs_ref_id));
                            // nombre and apellido are plain strings. A null value blanks its
                            // placeholder instead of failing, unlike the catalog objects around
                            // them.
                            response = response.Replace("{8}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.nombre));
                            response = response.Replace("{9}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.apellido));
                            response = response.Replace("{10}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.idSexo.mcs_ref_id));
                            response = response.Replace("{11}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.idPais.mcs_ref_id));
                            response = response.Replace("{12}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.idNacionalidad.mcs_ref_id));
                            // fechaNacimiento is sent as it arrives in the request. The yyyy-MM-dd
                            // form is only applied when the record is read from the replica.
                            response = response.Replace("{13}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.fechaNacimiento));
                            response = response.Replace("{14}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.idEstadoCivil.mcs_ref_id));
                            // Removing the key leaves only the template object. For both person
                            // types, the user and organization placeholders are filled after the
                            // if/else.
                            response = response.Replace("\"DATOSBASICOS\": ", "");
                        }
                        else 
                        { // Persona juridica
                            // Company basic data: the account number, razonSocial, tax id number,
                            // tax id type and legal form are always filled, while {8} onwards may
                            // be absent. A null razonSocial only blanks {4}.
                            response = jsonTemplate.Replace("{0}", EscaparJson(((ModificacionPersonaJuridica)request.Request).accountnumber));
                            response = response.Replace("{4}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.razonSocial));
                            response = response.Replace("{5}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.identificacionTributariaNumero));
                            // identificacionTributariaTipo and naturalezaJuridica are read with no
                            // null check, so both objects must be present in the request.
                            response = response.Replace("{6}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.identificacionTributariaTipo.mcs_ref_id));
                            response = response.Replace("{7}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.naturalezaJuridica.mcs_ref_id));

                            // From here on, every optional company field that is absent replaces
                            // its placeholder with null, which deletes it and leaves an empty
                            // string in the quoted template.
                            if (((ModificacionPersonaJuridica)request.Request).datosPersona.idJurisdiccionIBR != null)
                            {
                                response = response.Replace("{8}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.idJurisdiccionIBR.mcs_ref_id));
                            }
                            else
                            {
                                response = response.Replace("{8}", null);
                            }

                            // IsNullOrEmpty treats empty text like null. Both blank {9}, which
                            // matches what EscaparJson would produce for "".
                            if (!string.IsNullOrEmpty(((ModificacionPersonaJuridica)request.Request).datosPersona.numeroIdentificacionIBR))
                            {
                                response = response.Replace("{9}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.numeroIdentificacionIBR));
                            }
                            else
                            {
                                response = response.Replace("{9}", null);
                            }

                            if (!string.IsNullOrEmpty(((ModificacionPersonaJuridica)request.Request).datosPersona.numeroImportadorExportador))
                            { 
                                response = response.Replace("{10}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.numeroImportadorExportador));
                            }
                            else
                            {
                                response = response.Replace("{10}", null);
                            }

                            if (!string.IsNullOrEmpty(((ModificacionPersonaJuridica)request.Request).datosPersona.numeroRegistroIndustria))
                            { 
                                response = response.Replace("{11}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.numeroRegistroIndustria));
                            }
                            else
                            {
                                response = response.Replace("{11}", null);
                            }

                            // Without datosOrganizacion, all five organization placeholders
                            // {12}–{16} are blanked together.
                            if (((ModificacionPersonaJuridica)request.Request).datosOrganizacion != null)
                            {
                                // The local variable refers to the same object; it only shortens
                                // the reads below.
                                Datosorganizacion datosorganizacion = ((ModificacionPersonaJuridica)request.Request).datosOrganizacion;

                                if (!string.IsNullOrEmpty(datosorganizacion.folioLibroTomo))
                                {
                                    response = response.Replace("{12}", EscaparJson(datosorganizacion.folioLibroTomo));
                                }
                                else
                                {
                                    response = response.Replace("{12}", null);
                                }

                                // jurisdiccion can be null after
                                // CargarRegistrosCorporativosJuridica, so it is checked. The other
                                // four organization fields are plain strings.
                                if (datosorganizacion.jurisdiccion != null)
                                {
                                    response = response.Replace("{13}", EscaparJson(datosorganizacion.jurisdiccion.mcs_ref_id));
                                }
                                else
                                {
                                    response = response.Replace("{13}", null);
                                }

                                // fechaInscripcion and fechaVencimientoSociedad are sent as
                                // received, without the yyyy-MM-dd reformatting applied to an
                                // individual's birth date on the read path.
                                if (!string.IsNullOrEmpty(datosorganizacion.fechaInscripcion))
                                {
                                    response = response.Replace("{14}", EscaparJson(datosorganizacion.fechaInscripcion));
                                }
                                else
                                {
                                    response = response.Replace("{14}", null);
                                }

                                if (!string.IsNullOrEmpty(datosorganizacion.numeroInscripcion))
                                {
                                    response = response.Replace("{15}", EscaparJson(datosorganizacion.numeroInscripcion));
                                }
                                else
                                {
                                    response = response.Replace("{15}", null);
                                }

                                if (!string.IsNullOrEmpty(datosorganizacion.fechaVencimientoSociedad))
                                {
                                    response = response.Replace("{16}", EscaparJson(datosorganizacion.fechaVencimientoSociedad));
                                }
                                else
                                {
                                    response = response.Replace("{16}", null);
                                }

                            }
                            else
                            {
                                response = response.Replace("{12}", null);
                                response = response.Replace("{13}", null);
                                response = response.Replace("{14}", null);
                                response = response.Replace("{15}", null);
                                response = response.Replace("{16}", null);
                            }

                            // denominacionMasUsual sits on the company object itself, not in
                            // datosPersona.
                            if (!string.IsNullOrEmpty(((ModificacionPersonaJuridica)request.Request).denominacionMasUsual))
                            {
                                response = response.Replace("{17}", EscaparJson(((ModificacionPersonaJuridica)request.Request).denominacionMasUsual));
                            }
                            else
                            {
                                response = response.Replace("{17}", null);
                            }

                            // The J key is removed because the template was loaded under seccion,
                            // which has the J suffix for a company in this section.
                            response = response.Replace("\"DATOSBASICOSJ\": ", "");
                        }

                        // For basic data, the user and organization placeholders are filled after
                        // the person fields. This is still correct because "{1}" cannot match
                        // inside "{10}" to "{17}".
                        response = response.Replace("{1}", EscaparJson(usuarioCRM.legajo));
                        response = response.Replace("{2}", EscaparJson(organizacionInterna.id));
                        response = response.Replace("{3}", EscaparJson(organizacionInterna.tipo));
                        break;
                    case "DATOSIMPOSITIVOS":
                        if (request.TipoPersona == "FISICA")
                        { // Persona fisica
                            response = jsonTemplate.Replace("{0}", EscaparJson(((ModificacionPersonaFisica)request.Request).accountnumber));
                            // Individual tax data fills {1} to {3} straight after {0}, unlike
                            // DATOSBASICOS. The order does not change the result, because no
                            // placeholder's text contains another placeholder.
                            response = response.Replace("{1}", EscaparJson(usuarioCRM.legajo));
                            response = response.Replace("{2}", EscaparJson(organizacionInterna.id));
                            response = response.Replace("{3}", EscaparJson(organizacionInterna.tipo));
                            // Every catalog object read from here to {9} must be non-null. A field
                            // that CargarRegistrosCorporativosFisicas set to null fails with
                            // NullReferenceException, which the catch rethrows.
                            response = response.Replace("{4}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.identificacionTributariaTipo.mcs_ref_id));
                            response = response.Replace("{5}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.identificacionTributariaNumero));
                            response = response.Replace("{6}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.idCondicionImpositivaGanancias.mcs_ref_id));
                            response = response.Replace("{7}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.idCondicionImpositivaIVA.mcs_ref_id));
                            response = response.Replace("{8}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.idCondicionImpositivaIBR.mcs_ref_id));
                            response = response.Replace("{9}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.idJurisdiccionIBR.mcs_ref_id));
                            // numeroIdentificacionIBR is a plain string, so null only blanks {10}.
                            response = response.Replace("{10}", EscaparJson(((ModificacionPersonaFisica)request.Request).datosPersona.numeroIdentificacionIBR));
                            response = response.Replace("\"DATOSIMPOSITIVOS\": ", "");
                        }
                        else
                        { // Persona juridica
                            // Company tax data fills 21 placeholders, {0} to {20}, with no if/else
                            // for absent values. Only EscaparJson's handling of null softens null
                            // strings.
                            response = jsonTemplate.Replace("{0}", EscaparJson(((ModificacionPersonaJuridica)request.Request).accountnumber));
                            response = response.Replace("{1}", EscaparJson(usuarioCRM.legajo));
                            response = response.Replace("{2}", EscaparJson(organizacionInterna.id));
                            response = response.Replace("{3}", EscaparJson(organizacionInterna.tipo));
                            response = response.Replace("{4}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.identificacionTributariaTipo.mcs_ref_id));
                            response = response.Replace("{5}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.identificacionTributariaNumero));
                            response = response.Replace("{6}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.idCondicionImpositivaGanancias.mcs_ref_id));
                            response = response.Replace("{7}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.idCondicionImpositivaIVA.mcs_ref_id));
                            response = response.Replace("{8}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.idCondicionImpositivaIBR.mcs_ref_id));
                            response = response.Replace("{9}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.idJurisdiccionIBR.mcs_ref_id));
                            response = response.Replace("{10}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.naturalezaJuridica.mcs_ref_id));
                            // The three registration numbers are plain strings. A null value
                            // blanks its placeholder instead of failing.
                            response = response.Replace("{11}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.numeroIdentificacionIBR));
                            response = response.Replace("{12}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.numeroImportadorExportador));
                            response = response.Replace("{13}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.numeroRegistroIndustria));
                            // marcaPracticaAjuste carries the value that
                            // CargarRegistrosCorporativosJuridica turned the "1"/other flag into
                            // when the record was loaded, if the caller sends that value back.
                            response = response.Replace("{14}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosPersona.marcaPracticaAjuste));

                            // Unlike DATOSBASICOS, the tax-data company branch reads
                            // datosOrganizacion, its jurisdiccion and datosIERIC without null
                            // checks, so all three must be present in the request.
                            response = response.Replace("{15}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosOrganizacion.folioLibroTomo));
                            response = response.Replace("{16}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosOrganizacion.jurisdiccion.mcs_ref_id));
                            response = response.Replace("{17}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosOrganizacion.fechaInscripcion));
                            response = response.Replace("{18}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosOrganizacion.numeroInscripcion));
                            response = response.Replace("{19}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosOrganizacion.fechaVencimientoSociedad));

                            // datosIERIC is read by this template only, and it must be present.
                            response = response.Replace("{20}", EscaparJson(((ModificacionPersonaJuridica)request.Request).datosIERIC.codigoIERIC));

                            // Key removal uses the J name, to match the template loaded for
                            // companies in this section.
                            response = response.Replace("\"DATOSIMPOSITIVOSJ\": ", "");
                        }

                        break;
                    case "DOMICILIOS":
                        // TipoPersona again chooses between the individual address and the company
                        // address, each read from its own request type.
                        if (request.TipoPersona == "FISICA")
                        { // Persona fisica
                            response = jsonTemplate.Replace("{0}", EscaparJson(((ModificacionPersonaFisica)request.Request).accountnumber));
                            // Only each catalog object's mcs_ref_id is sent. A null id blanks its
                            // placeholder, while a null object throws.
                            response = response.Replace("{4}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.codigoUsoPersona.mcs_ref_id));
                            response = response.Replace("{5}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.calle));
                            response = response.Replace("{6}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.calleComplementaria));
                            // numeroPuerta, the two cross streets, piso and departamento are free
                            // text, and a null value blanks each placeholder.
                            response = response.Replace("{7}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.numeroPuerta));
                            response = response.Replace("{8}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.entreCalle1));
                            response = response.Replace("{9}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.entreCalle2));
                            // Postal codes whose reference id contains a dash are sent as the
                            // second dash-separated piece only. For example, "AB-1425" is sent as
                            // "1425". With more than one dash, only the second piece is kept, so
                            // "A-B-C" gives "B". Ids without a dash are sent whole.
                            string codigoPostal = ((ModificacionPersonaFisica)request.Request).domicilio.codigoPostal.mcs_ref_id;
                            if (codigoPostal != null && codigoPostal.Split('-').Length > 1)
                            {
                                // Example: "AB-" splits into "AB" and "", so an empty postal code
                                // is sent.
                                codigoPostal = codigoPostal.Split('-')[1];
                            }
                            // A null mcs_ref_id skips the split and blanks {10}.
                            response = response.Replace("{10}", EscaparJson(codigoPostal));
                            // A physical person's locality goes out as the free-text
                            // nombreLocalidad, while a company's goes out as the catalog id of
                            // localidad.
                            response = response.Replace("{11}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.nombreLocalidad));
                            response = response.Replace("{12}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.codigoProvincia.mcs_ref_id));
                            response = response.Replace("{13}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.codigoPais.mcs_ref_id));
                            response = response.Replace("{14}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.piso));
                            response = response.Replace("{15}", EscaparJson(((ModificacionPersonaFisica)request.Request).domicilio.departamento));
                        }
                        else
                        { // Persona juridica
                            response = jsonTemplate.Replace("{0}", EscaparJson(((ModificacionPersonaJuridica)request.Request).accountnumber));
                            response = response.Replace("{4}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.codigoUsoPersona.mcs_ref_id));
                            response = response.Replace("{5}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.calle));
                            response = response.Replace("{6}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.calleComplementaria));
                            response = response.Replace("{7}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.numeroPuerta));
                            response = response.Replace("{8}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.entreCalle1));
                            response = response.Replace("{9}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.entreCalle2));
                            string codigoPostal = ((ModificacionPersonaJuridica)request.Request).domicilio.codigoPostal.mcs_ref_id;
                            if (codigoPostal != null && codigoPostal.Split('-').Length > 1)
                            {
                                codigoPostal = codigoPostal.Split('-')[1];
                            }
                            response = response.Replace("{10}", EscaparJson(codigoPostal));
                            // localidad must still be set here;
                            // CargarRegistrosCorporativosJuridica nulls it when its code has no
                            // label.
                            response = response.Replace("{11}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.localidad.mcs_ref_id));
                            response = response.Replace("{12}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.codigoProvincia.mcs_ref_id));
                            response = response.Replace("{13}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.codigoPais.mcs_ref_id));
                            response = response.Replace("{14}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.piso));
                            response = response.Replace("{15}", EscaparJson(((ModificacionPersonaJuridica)request.Request).domicilio.departamento));
                        }


                        // The user and organization values are filled once for both person types,
                        // after the fields specific to each branch.
                        response = response.Replace("{1}", EscaparJson(usuarioCRM.legajo));
                        response = response.Replace("{2}", EscaparJson(organizacionInterna.id));
                        response = response.Replace("{3}", EscaparJson(organizacionInterna.tipo));
                        // The key has no J suffix, because addresses use one template for both
                        // person types.
                        response = response.Replace("\"DOMICILIOS\": ", "");
                        break;
                    // Any other section, including names in lower case, leaves response empty and
                    // returns it without an error.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ModificacionPersonasNegocio).Name}", TipoLog.Error), LogEventLevel.Error, ex);
                // The exception is wrapped with the same message so that callers see the original
                // text, with the inner exception kept for the stack trace.
                throw new Exception(ex.Message, ex);
            }
            finally {
                // The end entry is logged on both the success path and the error path.
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin de Mapero de Request."), LogEventLevel.Information);
            }
            
            return response;
        }

        /// <summary>
        /// Returns the JSON-escaped content of a string without its surrounding quotes, because
        /// every template already quotes its placeholders. For example, the value He said "hi"
        /// becomes He said \"hi\". Null passes through as null, and string.Replace with a null
        /// replacement deletes the placeholder, so the template keeps an empty "" at that spot.
        /// </summary>
        private static string EscaparJson(string valor)
        {
            if (valor == null)
            {
                return null;
            }
            // JsonConvert.ToString always wraps the result in double quotes, so the substring
            // drops the first and last character.
            string literal = JsonConvert.ToString(valor);
            // Example: "" becomes a literal of two quote marks, and Substring(1, 0) returns "", so
            // an empty value is sent as an empty string. A tab character becomes the two
            // characters \t.
            return literal.Substring(1, literal.Length - 2);
        }

        /// <summary>
        /// Looks up a request template by section name in Ambiente.Datosdeconfiguracion. That value
        /// must be a JSON array whose items each hold one property keyed by the section name; the
        /// cast to JArray throws for any other shape.
        /// </summary>
        private string ObtenerJsonTemplate(string configuracion)
        {
            // Returned unchanged when no entry matches. JToken.ToString writes indented JSON with
            // one space after each colon, which is why the callers strip "\"KEY\": " with that
            // space included.
            string json = string.Empty;
            // Deserealizo el json principal.
            var jsonPrincipal = JsonConvert.DeserializeObject(Ambiente.Datosdeconfiguracion);
            // Convierto el jsonPrincipal al arrayJson
            var arrayJson = (Newtonsoft.Json.Linq.JArray)jsonPrincipal;
            // The configuration is parsed again on every call, and its items are scanned in array
            // order, so the first match wins. Example: an item's first property prints as
            // "CORREOELECTRONICO": {...}, with the key at index 1 after the opening quote, so
            // IndexOf returns 1 and the test passes. An item with no children makes ToList()[0]
            // throw ArgumentOutOfRangeException.
            foreach (var item in arrayJson)
            {
                // El item, en el primer elemento tiene la key del json.
                if (item.ToList()[0].ToString().IndexOf(configuracion) > 0) 
                {
                    // The returned text is the whole property, as in "\"KEY\": { ... }". Each case
                    // in CrearRequestANVSM strips the "\"KEY\": " prefix afterwards so that only
                    // the object is sent. If no entry matches, this returns an empty string, and
                    // every later Replace then yields an empty request.
                    json = item.ToList()[0].ToString();
                    // The test is a substring search over the whole property text. A search for
                    // "DATOSBASICOS" therefore also matches an item keyed "DATOSBASICOSJ", or any
                    // template body containing the word, so array order decides which entry is
                    // returned.
                    break;
                }
            }

            return json;
        }

        /// <summary>
        /// Classifies the raw answer of the core system. Known HTTP error pages are detected by
        /// substring before any parse is attempted, because an HTML error body would not
        /// deserialize as JSON.
        /// </summary>
        private ResponseNVSM EvaluarRespuesta(string responseSrv)
        {
            // In the JSON branch this instance is replaced by the parsed section; the two error
            // branches fill it in place.
            ResponseNVSM response = new ResponseNVSM();
           
            // A match at position 0 is not counted, so the check relies on the marker text
            // appearing after the start of the body, as it does inside an HTML error page.
            if (responseSrv.IndexOf("Internal Server Error") > 0)
            {
                response.codigo = "500";
                response.descripcion = "Internal Server Error";
                // Set here for the error branches. ModificarCliente's finally block sets the same
                // value again.
                if (DataLogInterno != null) response.messageId = this.DataLogInterno.objLogueo.MessageId;
                response.valido = false;
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Error 500-Internal Server Error, Servicio BUS no respondío correctamente."), LogEventLevel.Error);
            }
            else if (responseSrv.IndexOf("504 Gateway Time-out") > 0)
            {
                // Example: a body such as "<h1>504 Gateway Time-out</h1>" has the marker at index
                // 4, so it is classified here, with valido false.
                response.codigo = "504";
                response.descripcion = "Gateway Time-out";
                if (DataLogInterno != null) response.messageId = this.DataLogInterno.objLogueo.MessageId;
                response.valido = false;
                this.DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Error 504-Gateway Time-out, Servicio Openshift está lento y no llegó a procesar respuesta y no respondío correctamente."), LogEventLevel.Error);

            }
            else
            {
                // Any other body must be valid JSON containing a "replicaNVMResultado" section. A
                // parse failure here propagates to ModificarCliente's catch.
                object responseObject = JsonConvert.DeserializeObject(responseSrv);
                // ObtenerSeccion receives the normalized JSON text and the section name. The cast
                // throws InvalidCastException if the result is not a ResponseNVSM. In this branch,
                // messageId is left to ModificarCliente's finally block.
                response = (ResponseNVSM)Fenberel.Wrapper.Entidades.Funciones.ObtenerSeccion(responseObject.ToString(), "replicaNVMResultado");
            }

            return response;

        }
    }
}
