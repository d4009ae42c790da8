/*
 * Exposes HTTP endpoints that request and validate SMS one-time tokens through SMSTokenNegocio,
 * then run follow-up work that depends on the route. The POST validation moves a loan request to
 * "Aprobada" through this controller's own CambiarEstado action. The GET validation loads the
 * person from CRM, generates an SMS-token PDF, uploads it for ingestion, calls the BlanqueoDePIN
 * bus service and records an approval entry. Every action logs start and end around a try block,
 * turns a null result or an error payload into an event-coded response, and returns a JObject. The
 * shared ServiceName field picks the environment configuration and labels the logs, and actions
 * reassign it as they run.
 */
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS;
using Fenberel.Wrapper.Entidades.BUS.BlanqueoDePIN.Response;
using Fenberel.Wrapper.Entidades.DocumentosSolicitud;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Ingesta;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades.Prestamos;
using Fenberel.Wrapper.Entidades.Prestamos.CambiarEstado.Genericas.Request;
using Fenberel.Wrapper.Entidades.SMSToken;
using Fenberel.Wrapper.Entidades.SMSToken.Genericas;
using Fenberel.Wrapper.Negocio.BUS.BlanqueoDePIN;
using Fenberel.Wrapper.Negocio.BUS.DocumentosSolicitud;
using Fenberel.Wrapper.Negocio.CRM;
using Fenberel.Wrapper.Negocio.INGESTA;
using Fenberel.Wrapper.Negocio.POM;
using Microsoft.Xrm.Sdk;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Net;
using System.Web.Http;
using System.Web.Http.Description;
using Microsoft.Xrm.Sdk.Query;
using System.Xml;
using static Fenberel.Wrapper.Entidades.Funciones;

namespace Fenberel.Wrapper.API.Controllers.POM
{
    /// <summary>
    /// Relies on members inherited from ControllerGenerica (idPersona, usuarioCRM, _loggerServices,
    /// ConfiguracionAmbiente, ObtenerToken, PrecargarHeader, _header, ObtenerUsuarioValidoEnCRM);
    /// their contents are set outside this class.
    /// </summary>
    public class SMSTokenController : ControllerGenerica
    {
        /// <summary>
        /// Holds the same log object as _loggerServices.objLogueo, captured after its origin has
        /// been set in the constructor.
        /// </summary>
        private Logueo _logueo;
        /// <summary>
        /// Mutable per-instance name used both to look up the ConfiguracionAmbiente entry and to
        /// label log lines; actions overwrite it, so later log lines in the same request carry the
        /// most recent value.
        /// </summary>
        string ServiceName = "SMSToken";
        /// <summary>
        /// Filled by obtenerDomainName with the CRM user's domain name and used by the POST
        /// ValidarSMSToken read-only role check; it stays empty if no valid CRM user is found.
        /// </summary>
        private string _legajo = string.Empty;
        /// <summary>
        /// File name taken from the Content-Disposition header of the FUS download;
        /// ObtenerValorContrato appends it to the contract text for non-client loans.
        /// </summary>
        private string _nombreDocumentoFus = string.Empty;

        /// <summary>
        /// Runs before any action, so every log entry written by this controller carries the POM
        /// origin.
        /// </summary>
        public SMSTokenController()
        {
            _loggerServices.objLogueo.setOrigen(OrigenExterno.POM);
            _logueo = _loggerServices.objLogueo;
        }

        /// <summary>
        /// Requests a new SMS token for the number in the body and returns the business service's
        /// JSON unchanged, or an event-coded SMSToken on failure.
        /// </summary>
        [Route("api/ObtenerSMSToken")]
        [HttpPost]
        public object ObtenerSMSToken([FromBody]SMSTokenRequest SMSToken)
        {
            // The personaId sent by the client is replaced by the inherited idPersona, so the body
            // value never reaches the business call.
            SMSToken.personaId = idPersona;
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), LogEventLevel.Information);
            try
            {
                // Tags subsequent log entries with the person's host id.
                _loggerServices.IdHost = SMSToken.personaId;
                SMSTokenNegocio lNegocio = new SMSTokenNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), this._loggerServices);
                // The business result is serialized back to text so a null result can be detected
                // below; the phone number is passed as its JSON serialization, not as the raw
                // value.
                string responseJson = JsonConvert.SerializeObject(lNegocio.GetSMSToken(ObtenerToken(SMSToken.personaId,"UrlObtenerTokenParaSmsToken"), JsonConvert.SerializeObject(SMSToken.NumeroCelular)));

                // JsonConvert.SerializeObject(null) yields the literal text "null", so this check
                // is what catches a null result from GetSMSToken.
                if (responseJson == null || responseJson == "null")
                    return JObject.Parse(JsonConvert.SerializeObject(new SMSToken(new Fenberel.Wrapper.Entidades.Evento(TipoEventoEnum.OCURRIO_UN_ERROR_INTERNO), new Guid(_loggerServices.objLogueo.MessageId))));
                else
                    return JObject.Parse(responseJson.ToString());
            }
            catch (Exception ex)
            {
                // Any exception, including a configuration lookup returning null, ends here and is
                // reported to the caller as EXCEPCION_INTERNA with the log MessageId.
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), LogEventLevel.Error);
                return JObject.Parse(JsonConvert.SerializeObject(new SMSToken(new Fenberel.Wrapper.Entidades.Evento(TipoEventoEnum.EXCEPCION_INTERNA), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName), LogEventLevel.Information);
            }
        }

        /// <summary>
        /// Validates the token and, on success, approves the loan request by delegating to
        /// CambiarEstado; the response is whatever CambiarEstado returns.
        /// </summary>
        [Route("api/ValidarSMSToken")]
        [HttpPost]
        public object ValidarSMSToken([FromBody]SMSTokenValidateRequest SMSTokenValidate)
        {
            // Person id and file number from the body are overwritten with the authenticated
            // values from the base class.
            SMSTokenValidate.datosPersona.idHost = idPersona;
            SMSTokenValidate.legajo = usuarioCRM.legajo;
            // Switches the shared ServiceName so the configuration lookup below finds the
            // validator entry instead of "SMSToken".
            ServiceName = "SMSTokenValidator";
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), LogEventLevel.Information);
            try
            {
                SMSTokenNegocio lNegocio = new SMSTokenNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), this._loggerServices);
                // Must run before the role check because it fills _legajo, which esRolSoloLectura
                // receives.
                obtenerDomainName();
                ConfiguracionAmbiente lConfRolesSoloLectura = ConfiguracionAmbiente.Find(a => a.Nombre == "RolesSoloLectura");
                PrestamosNegocio lNegocioPrestamos = new PrestamosNegocio(lConfRolesSoloLectura, this._loggerServices);
                // Read-only users stop here, before any token validation or state change, and
                // receive USUARIO_SOLO_TIENE_ROL_LECTURA.
                if (lNegocioPrestamos.esRolSoloLectura(_legajo))
                {
                    _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("El usuario tiene rol solo lectura", TipoLog.WARNING), LogEventLevel.Error);
                    return JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.Prestamos.SimulaOfertaResponse(new Fenberel.Wrapper.Entidades.Evento(TipoEventoEnum.USUARIO_SOLO_TIENE_ROL_LECTURA), new Guid(_loggerServices.objLogueo.MessageId))));
                }
                // The token object from the body is sent as JSON text; the token endpoint key is
                // "UrlObtenerTokenParaSmsToken", the same one used when requesting the token.
                string responseJson = JsonConvert.SerializeObject(lNegocio.ValidarSMSToken(ObtenerToken(SMSTokenValidate.datosPersona.idHost, "UrlObtenerTokenParaSmsToken"),JsonConvert.SerializeObject(SMSTokenValidate.Token)));
                if (responseJson == null || responseJson == "null")
                    return JObject.Parse(JsonConvert.SerializeObject(new SMSTokenValidator(new Fenberel.Wrapper.Entidades.Evento(TipoEventoEnum.OCURRIO_UN_ERROR_INTERNO))));
                else
                {
                    dynamic lSMSTokenValidateResponse = JObject.Parse(responseJson.ToString());
                    // Only an error whose first code is present and differs from "01" fails here;
                    // see ValidarResponseToken.
                    if (!ValidarResponseToken(lSMSTokenValidateResponse))
                        return JObject.Parse(JsonConvert.SerializeObject(new SMSTokenValidator(new Fenberel.Wrapper.Entidades.Evento(TipoEventoEnum.EXCEPCION_INTERNA))));

                    // Calls the action method in-process rather than over HTTP; CambiarEstado
                    // reassigns ServiceName, so the finally block below logs "Fin
                    // CambiarEstadoSolicitudPOM".
                    dynamic lCambiarEstadoResponse = CambiarEstado(new CambiarEstadoRequest()
                    {
                        idPersona = SMSTokenValidate.datosPersona.idHost,
                        legajo = SMSTokenValidate.legajo,
                        requestCambiarEstado = new CambiarEstadoRequest.RequestCambiarEstado()
                        {
                            IdSolicitud = SMSTokenValidate.datosSolicitud.idSolicitud,
                            Estado = "Aprobada"
                        },
                    });
                    // Returned as is, whether it is the POM response or an event-coded
                    // CambiarEstadoResponse.
                    return lCambiarEstadoResponse;
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), LogEventLevel.Error);
                return JObject.Parse(JsonConvert.SerializeObject(new SMSTokenValidator(new Fenberel.Wrapper.Entidades.Evento(TipoEventoEnum.EXCEPCION_INTERNA))));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName), LogEventLevel.Information);
            }
        }

        /// <summary>
        /// GET variant of ValidarSMSToken: after the token is validated it runs four stages in
        /// order (PDF, ingestion upload, BlanqueoDePIN bus call, approval record) and returns the
        /// bus response.
        /// </summary>
        [Route("api/ValidarSMSToken")]
        [HttpGet]
        public object ValidarSMSToken(string IdPersona, string Token, string NroTarjeta, string Tipo)
        {
            // The IdPersona query parameter is replaced by the inherited idPersona, so every later
            // step uses the authenticated person.
            IdPersona = idPersona;
            ServiceName = "SMSTokenValidator";
            // Starts empty and is replaced by the BlanqueoDePIN result; only that result is
            // returned on the success path.
            BlanquearPINResponse lResponse = new BlanquearPINResponse();
            QUATEVOResultadoOperacion _op = new QUATEVOResultadoOperacion();
            // _op carries the MessageId and a description into each error response built below.
            _op.MessageId = _loggerServices.objLogueo.MessageId;
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), LogEventLevel.Information);
            try
            {
                ConfiguracionAmbiente lConfRolesSoloLectura = ConfiguracionAmbiente.Find(a => a.Nombre == "RolesSoloLectura");
                PrestamosNegocio lNegocioPrestamos = new PrestamosNegocio(lConfRolesSoloLectura, this._loggerServices);
                // Unlike the POST action, this check uses usuarioCRM.domainname directly and does
                // not call obtenerDomainName.
                if (lNegocioPrestamos.esRolSoloLectura(usuarioCRM.domainname))
                {
                    _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("El usuario tiene rol solo lectura", TipoLog.WARNING), LogEventLevel.Error);
                    _op.Descripcion = Funciones.GetDescription(TipoEventoEnum.USUARIO_SOLO_TIENE_ROL_LECTURA);
                    return JObject.Parse(JsonConvert.SerializeObject(new BlanquearPINResponse(new Evento(TipoEventoEnum.USUARIO_SOLO_TIENE_ROL_LECTURA), _op)));
                }

                SMSTokenNegocio lNegocio = new SMSTokenNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), this._loggerServices);
                SMSTokenValidateByCodeRequest lSmsTokenValidate = new SMSTokenValidateByCodeRequest(IdPersona, Token);
                // Uses the one-argument ObtenerToken overload, unlike the POST action which passes
                // the "UrlObtenerTokenParaSmsToken" key.
                string responseJson = JsonConvert.SerializeObject(lNegocio.ValidarSMSToken(ObtenerToken(lSmsTokenValidate.IdPersona), JsonConvert.SerializeObject(lSmsTokenValidate.Token)));

                // A null validation result serializes to the text "null" and is reported as
                // OCURRIO_UN_ERROR_INTERNO.
                if (responseJson == null || responseJson == "null")
                {
                    _op.Descripcion = Funciones.GetDescription(TipoEventoEnum.OCURRIO_UN_ERROR_INTERNO);
                    return JObject.Parse(JsonConvert.SerializeObject(new BlanquearPINResponse(new Evento(TipoEventoEnum.OCURRIO_UN_ERROR_INTERNO), _op)));
                }
                else
                {
                    dynamic lSMSTokenValidateResponse = JObject.Parse(responseJson.ToString());
                    if (!ValidarResponseToken(lSMSTokenValidateResponse))
                    {
                        _op.Descripcion = Funciones.GetDescription(TipoEventoEnum.EXCEPCION_INTERNA);
                        return JObject.Parse(JsonConvert.SerializeObject(new BlanquearPINResponse(new Evento(TipoEventoEnum.EXCEPCION_INTERNA), _op)));
                    }

                    // Loads the CRM account that supplies the document number, name, contact data,
                    // branch and document type for all later stages.
                    EntidadPersonaNegocio<QueryExpression, EntityCollection> lPersonaCrmNegocio = new EntidadPersonaNegocio<QueryExpression, EntityCollection>();

                    Microsoft.Xrm.Sdk.Entity EntitypersonaCRM = lPersonaCrmNegocio.CargarRequestIngesta(IdPersona);
                    // A null entity means the person is not in CRM; that case skips every stage
                    // and returns LA_PERSONA_NO_EXISTE_EN_CRM.
                    if (EntitypersonaCRM != null)
                    {
                        XmlDocument pdfGenerado = new XmlDocument();
                        #region Generar documentos para enviar a ingesta
                        // Each stage below catches its own exception, logs the details and
                        // rethrows with a fixed message; the outer catch copies that message into
                        // _op.Descripcion, so the caller can tell which stage failed.
                        try
                        {
                            // The GET call has no body, so a SMSTokenValidateRequest is built from
                            // CRM data only to feed GenerarPdfSmsToken; datosSolicitud stays
                            // empty.
                            SMSTokenValidateRequest Request = new SMSTokenValidateRequest();
                            // Day/month/year with a 24-hour clock, taken from the server's local
                            // time.
                            Request.fechaHora = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
                            Request.tipo = "";
                            Request.legajo = usuarioCRM.legajo;
                            // The branch name comes from an aliased column of a linked
                            // organizational unit, read as AliasedValue, and is empty when the
                            // query did not return it.
                            Request.sucursal = EntitypersonaCRM.Attributes.Contains("mcs_unidadorganizativa1.mcs_nombreunidadorganizativa") ? EntitypersonaCRM.GetAttributeValue<AliasedValue>("mcs_unidadorganizativa1.mcs_nombreunidadorganizativa").Value.ToString() : "";
                            Request.contrato = "";
                            Request.Token = lSmsTokenValidate.Token;
                            Request.datosSolicitud = new DatosSolicitud();
                            Request.datosPersona = new DatosPersona();
                            DatosPersona datospersona = new DatosPersona();
                            // Indexer access: if mcs_numerodocumento or mcs_nombre is missing, the
                            // exception is caught below and surfaces as the PDF-generation error.
                            datospersona.dni = EntitypersonaCRM.Attributes["mcs_numerodocumento"].ToString();
                            datospersona.idHost = IdPersona;
                            datospersona.mail = EntitypersonaCRM.Attributes.Contains("emailaddress1") ? EntitypersonaCRM.Attributes["emailaddress1"].ToString() : "";
                            datospersona.nombre = EntitypersonaCRM.Attributes["mcs_nombre"].ToString();
                            datospersona.numeroTelefono = EntitypersonaCRM.Attributes.Contains("telephone1") ? EntitypersonaCRM.Attributes["telephone1"].ToString() : "";
                            datospersona.firma = string.Empty;
                            Request.datosPersona = datospersona;

                            // Fills the inherited _header; it must run before the PDF call, and
                            // the ingestion stage later reads _header.Identificadores.IdOperacion
                            // from it.
                            PrecargarHeader(IdPersona, false);
                        
                            // GenerarPdfSmsToken also builds the contract text through
                            // ObtenerValorContrato, which needs the person's name set above.
                            pdfGenerado = GenerarPdfSmsToken(Request, _header);
                        }
                        catch (Exception ex)
                        {
                            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), LogEventLevel.Error);
                            throw new Exception("Error en llamada al servicio de BUS Genera el PDF");
                        }

                        #endregion

                        #region Subir documentos en ingesta
                        try
                        {
                            ConfiguracionAmbiente lConfigIngesta = ConfiguracionAmbiente.Find(a => a.Nombre == "DocumentosIngesta");
                            // This first instance is built with an empty DocumentoIngesta only to
                            // produce the base64 content; a second instance with the full document
                            // does the upload.
                            SubirDocumentosNegocio lIngestaNegocio = new SubirDocumentosNegocio(this._loggerServices, new DocumentoIngesta(), lConfigIngesta);
                            string base64pdfGenerado = lIngestaNegocio.ObtenerBase64(pdfGenerado, TipoDocumental.Camino_de_regreso_Fuleteado.ToString(), "_0:Contenido");

                            DocumentoIngesta documento = new DocumentoIngesta()
                            {
                                IdMensaje = EntitypersonaCRM.Attributes["mcs_numerodocumento"].ToString(),
                                Legajo = usuarioCRM.legajo,
                                MailNotificacion = EntitypersonaCRM.Attributes.Contains("emailaddress1") ? EntitypersonaCRM.Attributes["emailaddress1"].ToString() : "",
                                NombreCliente = EntitypersonaCRM.Attributes["mcs_nombre"].ToString(),
                                Sucursal = EntitypersonaCRM.Attributes.Contains("mcs_unidadorganizativa1.mcs_nombreunidadorganizativa") ? EntitypersonaCRM.GetAttributeValue<AliasedValue>("mcs_unidadorganizativa1.mcs_nombreunidadorganizativa").Value.ToString() : "",
                                NumeroDocumentoCliente = EntitypersonaCRM.Attributes["mcs_numerodocumento"].ToString(),
                                TipoDocumentoCliente = "DNI",
                                IdOperacion = _header.Identificadores.IdOperacion.Value,
                                IdHost = IdPersona,
                                Contenido = base64pdfGenerado
                            };

                            // Rebuilt with the filled document so InsertarDocumentoEnIngesta sends
                            // the metadata and the base64 content together.
                            lIngestaNegocio = new SubirDocumentosNegocio(this._loggerServices, documento, lConfigIngesta);
                            lIngestaNegocio.InsertarDocumentoEnIngesta();
                        }
                        catch (Exception ex)
                        {
                            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), LogEventLevel.Error);
                            throw new Exception("Error en llamada al servicio de MQ de ingesta");
                        }
                        #endregion

                        #region Llamar a servicio BUS Post para Blanquear el PIN                       
                        try
                        {
                            // From this point, error and end log lines are labeled
                            // "BlanqueoDePIN".
                            ServiceName = "BlanqueoDePIN";
                            BlanqueoDePINNegocio BlanqueonegocioBUS = new BlanqueoDePINNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), this._loggerServices);
                            string numeroDocumento = EntitypersonaCRM.Attributes["mcs_numerodocumento"].ToString();
                            CRMGenericoNegocio<QueryExpression, EntityCollection> crmGenericoNegocio = new CRMGenericoNegocio<QueryExpression, EntityCollection>();
                            // Reads the mcs_codigo of the CRM record referenced by
                            // mcs_tipodocumentoid; the cast throws if the attribute is absent,
                            // which is reported as the BlanqueoDePIN stage error.
                            string codigoTipoDocumento = crmGenericoNegocio.ObtenerRegistroCorporativoPorGuid((Guid)((EntityReference)EntitypersonaCRM.Attributes["mcs_tipodocumentoid"]).Id, "mcs_codigo");
                            // Maps the CRM document-type code to the numeric code sent to the bus,
                            // for example "PA" becomes "3"; a code not listed is passed through
                            // unchanged.
                            switch (codigoTipoDocumento)
                            {
                                case "DU":
                                    codigoTipoDocumento = "1";
                                    break;
                                case "CI":
                                    codigoTipoDocumento = "2";
                                    break;
                                case "PA":
                                    codigoTipoDocumento = "3";
                                    break;
                                case "LC":
                                    codigoTipoDocumento = "4";
                                    break;
                                case "LE":
                                    codigoTipoDocumento = "5";
                                    break;
                                case "CUIT":
                                    codigoTipoDocumento = "6";
                                    break;
                            }
                            // Card number and Tipo come straight from the query string; the
                            // returned response is the one sent back to the caller at the end.
                            lResponse = BlanqueonegocioBUS.BlanquearPIN(_header, IdPersona, NroTarjeta, Tipo, numeroDocumento, codigoTipoDocumento);
                        }
                        catch (Exception ex)
                        {
                            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), LogEventLevel.Error);
                            throw new Exception("Error en llamada al servicio de BUS para Blanqueo de PIN");
                        }
                        #endregion 

                        #region Bitacora de Gestion de Aprobacion
                        try
                        {
                            // Records the operation as an approval entry of origin
                            // Canales_digitales, owned by the current CRM user and linked to the
                            // person and their parent branch.
                            EntidadGestionDeAprobacionNegocio<object, object> negocioGestionDeAprobacion = new EntidadGestionDeAprobacionNegocio<object, object>();
                            Dictionary<string, object> campos = new Dictionary<string, object>();
                            // Name is the enum description, a dash and the CRM account name.
                            campos.Add("mcs_name", Funciones.GetDescription(TipoGestionDeAprobacionEnum.Canales_digitales) + "-" + EntitypersonaCRM.Attributes["name"].ToString());
                            campos.Add("mcs_origen", new OptionSetValue((int)TipoGestionDeAprobacionEnum.Canales_digitales));
                            // Indexer and cast require mcs_sucursalmadreid on the account;
                            // otherwise this stage fails with the approval-record error message.
                            campos.Add("mcs_unidadorganizativaid", new EntityReference("mcs_unidadorganizativa", ((EntityReference)EntitypersonaCRM.Attributes["mcs_sucursalmadreid"]).Id));
                            campos.Add("mcs_personaid", new EntityReference("account", EntitypersonaCRM.Id));
                            // Keeps the last four characters, for example "1234567890" gives
                            // "7890"; a null or shorter NroTarjeta makes Substring throw inside
                            // this stage.
                            campos.Add("mcs_detallesolicitud", "tarjeta finalizada en " + NroTarjeta.Substring(NroTarjeta.Length - 4, 4));
                            campos.Add("ownerid", new EntityReference("systemuser", usuarioCRM.systemuserid));
                            campos.Add("statuscode", new OptionSetValue(803750000));

                            negocioGestionDeAprobacion.RegistroDeAprobacionPorProceso(TipoGestionDeAprobacionEnum.Canales_digitales, campos);
                        }
                        catch (Exception ex)
                        {
                            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), LogEventLevel.Error);
                            throw new Exception("Error en crear registro en Gestion de aprobacion");
                        }
                        #endregion
                        // Reached only after all four stages succeed; the BlanqueoDePIN result is
                        // returned as JSON.
                        return JObject.Parse(JsonConvert.SerializeObject(lResponse));
                    }
                    else
                    {
                        _op.Descripcion = Funciones.GetDescription(TipoEventoEnum.LA_PERSONA_NO_EXISTE_EN_CRM);
                        return JObject.Parse(JsonConvert.SerializeObject(new BlanquearPINResponse(new Evento(TipoEventoEnum.LA_PERSONA_NO_EXISTE_EN_CRM), _op)));
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), LogEventLevel.Error);
                // For stage failures this is one of the fixed messages thrown above; for other
                // exceptions it is the original exception message.
                _op.Descripcion = ex.Message;
                return JObject.Parse(JsonConvert.SerializeObject(new BlanquearPINResponse(new Evento(TipoEventoEnum.EXCEPCION_INTERNA), _op)));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName), LogEventLevel.Information);
            }
        }

        /// <summary>
        /// Generates terms, contract and SMS-token PDFs, plus a base64 FUS document for non-client
        /// loans, and uploads them together with the request's metadata.
        /// </summary>
        private void InsertarDocumentosEnIngesta(SMSTokenValidateRequest smsTokenValidate)
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio generar Pdf para subirlos a Ingesta"), LogEventLevel.Information);
            try
            {
                // Fills _header before the three PDF calls, which all receive it.
                PrecargarHeader(smsTokenValidate.datosPersona.idHost, false);
                XmlDocument pdfTyC = GenerarPdfTerminosYCondiciones(smsTokenValidate, _header);
                XmlDocument pdfContrato = GenerarPdfContrato(smsTokenValidate, _header);
                XmlDocument pdfSmsToken = GenerarPdfSmsToken(smsTokenValidate, _header);
                // FUS is downloaded only when esPrestamoNoCliente is true; otherwise null is
                // passed to the upload.
                string base64PdfFus = smsTokenValidate.esPrestamoNoCliente ? GenerarPdfFus(smsTokenValidate) : null;

                DocumentoIngesta documento = new DocumentoIngesta()
                {
                    IdMensaje = smsTokenValidate.datosPersona.dni.Replace(".", string.Empty),
                    Legajo = smsTokenValidate.legajo,
                    MailNotificacion = smsTokenValidate.datosPersona.mail,
                    NombreCliente = smsTokenValidate.datosPersona.nombre,
                    Sucursal = smsTokenValidate.sucursal,
                    NumeroDocumentoCliente = smsTokenValidate.datosPersona.dni,
                    TipoDocumentoCliente = "DNI",
                    IdOperacion = smsTokenValidate.datosSolicitud.idSolicitud,
                    IdHost = smsTokenValidate.datosPersona.idHost
                };

                ConfiguracionAmbiente lConfigIngesta = ConfiguracionAmbiente.Find(a => a.Nombre == "DocumentosIngesta");
                SubirDocumentosNegocio lIngestaNegocio = new SubirDocumentosNegocio(this._loggerServices, documento, lConfigIngesta);
                lIngestaNegocio.InsertarDocumentacionSolicitudEnIngesta(pdfContrato, pdfTyC, pdfSmsToken, base64PdfFus);
            }
            catch (Exception ex)
            {
                // Logs without the exception details and rethrows, so the caller decides how the
                // failure is reported.
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Ocurrió un error en el proceso de generar Pdf subirlos a Ingesta"), LogEventLevel.Error);
                throw ex;
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin generar Pdf para subirlos a Ingesta"), LogEventLevel.Information);
            }
        }

        /// <summary>
        /// Downloads the document from the URL of the "generardocumentacionfus" configuration,
        /// matched case-insensitively because only the stored name is lowercased, and returns its
        /// bytes as base64.
        /// </summary>
        private string GenerarPdfFus(SMSTokenValidateRequest smsTokenValidate)
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Pdf FUS"), LogEventLevel.Information);
            ConfiguracionAmbiente configuracionWebServiceFus = ConfiguracionAmbiente.Find(a => a.Nombre.ToLower() == "generardocumentacionfus");

            WebClient wc = new WebClient();
            // A missing configuration entry causes a NullReferenceException here, which propagates
            // to the caller.
            byte[] bytes = wc.DownloadData(configuracionWebServiceFus.URL);
            // Must run after DownloadData, because ResponseHeaders is only populated once a
            // response has been received.
            ObtenerNombreArchivoFus(wc);

            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Copies person and request data, including rates and costs, into PdfTerminosYCondiciones
        /// and asks GenerarPDFTyCNegocio to render it.
        /// </summary>
        private XmlDocument GenerarPdfTerminosYCondiciones(SMSTokenValidateRequest smsTokenValidate, EncabezadoBusRequest header)
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Pdf Terminos y Condiciones"), LogEventLevel.Information);
            ConfiguracionAmbiente lConfigTyC = ConfiguracionAmbiente.Find(a => a.Nombre == "GenerarDocumentacionTyC");
            GenerarPDFTyCNegocio negocioTyC = new GenerarPDFTyCNegocio(lConfigTyC, this._loggerServices);

            // NumeroSolicitud and IdSolicitud receive the same idSolicitud value.
            PdfTerminosYCondiciones pdfData = new PdfTerminosYCondiciones()
            {
                Nombre = smsTokenValidate.datosPersona.nombre,
                NumeroSolicitud = smsTokenValidate.datosSolicitud.idSolicitud,
                Dni = smsTokenValidate.datosPersona.dni,
                Producto = smsTokenValidate.datosSolicitud.producto,
                NumeroTelefono = smsTokenValidate.datosPersona.numeroTelefono,
                Mail = smsTokenValidate.datosPersona.mail,
                Sucursal = smsTokenValidate.sucursal,
                FechaHora = smsTokenValidate.fechaHora,
                Monto = smsTokenValidate.datosSolicitud.monto,
                Cuotas = smsTokenValidate.datosSolicitud.cuotas,
                SistemaAmortizacion = smsTokenValidate.datosSolicitud.sistemaAmortizacion,
                Tasa = smsTokenValidate.datosSolicitud.tasa,
                TEA = smsTokenValidate.datosSolicitud.tea,
                TNA = smsTokenValidate.datosSolicitud.tna,
                CFTEA = smsTokenValidate.datosSolicitud.cftea,
                CFTEAIVA = smsTokenValidate.datosSolicitud.cfteaiva,
                IdHost = smsTokenValidate.datosPersona.idHost,
                IdSolicitud = smsTokenValidate.datosSolicitud.idSolicitud
            };
          
            // Receives the whole ConfiguracionAmbiente list as well as the TyC-specific entry used
            // to build the business object.
            return negocioTyC.GenerarPDFTyCPorSolicitud(header, ConfiguracionAmbiente, pdfData);
        }

        /// <summary>
        /// Builds the contract PDF data from the request; unlike the terms PDF it includes the
        /// signature, clarification and file number.
        /// </summary>
        private XmlDocument GenerarPdfContrato(SMSTokenValidateRequest smsTokenValidate, EncabezadoBusRequest header)
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Pdf Contrato"), LogEventLevel.Information);
            ConfiguracionAmbiente lConfigContrato = ConfiguracionAmbiente.Find(a => a.Nombre == "GenerarDocumentacionContrato");
            GenerarPDFContratoNegocio negocioContrato = new GenerarPDFContratoNegocio(lConfigContrato, this._loggerServices);

            PdfContrato pdfData = new PdfContrato()
            {
                Aclaracion = smsTokenValidate.datosPersona.aclaracion,
                CFTEA = smsTokenValidate.datosSolicitud.cftea,
                CFTEAIVA = smsTokenValidate.datosSolicitud.cfteaiva,
                Cuotas = smsTokenValidate.datosSolicitud.cuotas,
                Dni = smsTokenValidate.datosPersona.dni,
                FechaHora = smsTokenValidate.fechaHora,
                Firma = smsTokenValidate.datosPersona.firma,
                IdHost = smsTokenValidate.datosPersona.idHost,
                Legajo = smsTokenValidate.legajo,
                Monto = smsTokenValidate.datosSolicitud.monto,
                NumeroSolicitud = smsTokenValidate.datosSolicitud.idSolicitud,
                Producto = smsTokenValidate.datosSolicitud.producto.ToUpper(),
                SistemaAmortizacion = smsTokenValidate.datosSolicitud.sistemaAmortizacion,
                Sucursal = smsTokenValidate.sucursal,
                Tasa = smsTokenValidate.datosSolicitud.tasa,
                TEA = smsTokenValidate.datosSolicitud.tea,
                Tipo = "PRESTAMO PERSONAL",
                TNA = smsTokenValidate.datosSolicitud.tna,
                Nombre = smsTokenValidate.datosPersona.nombre
            };

            return negocioContrato.GenerarPDFContratoPorSolicitud(header, ConfiguracionAmbiente, pdfData);
        }
        
        /// <summary>
        /// Builds the SMS-token receipt PDF; the Contrato field is the list of documents produced
        /// by ObtenerValorContrato, and SmsToken is the OTP from the request token.
        /// </summary>
        private XmlDocument GenerarPdfSmsToken(SMSTokenValidateRequest smsTokenValidate, EncabezadoBusRequest header)
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Pdf SMS Token"), LogEventLevel.Information);
            ConfiguracionAmbiente lConfigSmsToken = ConfiguracionAmbiente.Find(a => a.Nombre == "GenerarDocumentacionSMSToken");
            GenerarPDFSMSTokenNegocio negocioSmsToken = new GenerarPDFSMSTokenNegocio(lConfigSmsToken, this._loggerServices);
            
            PdfSmsToken pdfData = new PdfSmsToken()
            {
                Celular = smsTokenValidate.datosPersona.numeroTelefono,
                Contrato = ObtenerValorContrato(smsTokenValidate),
                Dni = smsTokenValidate.datosPersona.dni,
                FechaHora = smsTokenValidate.fechaHora,
                IdHost = smsTokenValidate.datosPersona.idHost,
                IdSesion = smsTokenValidate.idSesion,
                IdSolicitud = smsTokenValidate.datosSolicitud.idSolicitud,
                SmsToken = smsTokenValidate.Token.otp,
                Nombre = smsTokenValidate.datosPersona.nombre,
                Sucursal = smsTokenValidate.sucursal
            };

            return negocioSmsToken.GenerarPDFSMSTokenPorSolicitud(header, ConfiguracionAmbiente, pdfData);
        }

        /// <summary>
        /// Lists the document names, one per line, for the SMS-token receipt, each built from the
        /// person's name with a ".pdf" suffix.
        /// </summary>
        private string ObtenerValorContrato(SMSTokenValidateRequest smsTokenValidate)
        {
            string lValor = "Formulario 5497 - Anexo a la solicitud de Préstamo Personal " + smsTokenValidate.datosPersona.nombre + ".pdf " + Environment.NewLine;
            lValor += "Solicitud de Préstamo Personal de " + smsTokenValidate.datosPersona.nombre + ".pdf " + Environment.NewLine;
            lValor += "Comprobante de SMS Token de " + smsTokenValidate.datosPersona.nombre + ".pdf";
            // For non-client loans the list gets a leading newline and _nombreDocumentoFus
            // appended directly after the last ".pdf" with no separator, so "...de Ana.pdf" plus
            // "fus.pdf" becomes "...de Ana.pdffus.pdf"; that field is set only by
            // ObtenerNombreArchivoFus.
            lValor = smsTokenValidate.esPrestamoNoCliente ? Environment.NewLine + lValor + _nombreDocumentoFus : lValor;

            return lValor;
        }

        /// <summary>
        /// Also called directly by the POST ValidarSMSToken; idPersona and legajo from the request
        /// are always replaced by the authenticated values.
        /// </summary>
        [Route("api/Solicitud/CambiarEstado")]
        [HttpPost]
        public object CambiarEstado(CambiarEstadoRequest request)
        {
            request.idPersona = idPersona;
            request.legajo = usuarioCRM.legajo;
            ServiceName = "CambiarEstadoSolicitudPOM";
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), LogEventLevel.Information);

            try
            {
                ConfiguracionAmbiente lConf = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);
                // A missing configuration is only logged; execution continues and PrestamosNegocio
                // receives null.
                if (lConf == null)
                {
                    _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("No se pudo obtener configuración ambiente", TipoLog.WARNING), LogEventLevel.Error);
                }
                PrestamosNegocio PrestamosNegocio = new PrestamosNegocio(lConf, this._loggerServices);

                // Uses the "ObtenerToken Pom" key to get the token, then sends the whole request
                // to GetCambiarEstado.
                string responseJson = JsonConvert.SerializeObject(PrestamosNegocio.GetCambiarEstado(ObtenerToken(request.idPersona, "ObtenerToken Pom"), request));

                if (responseJson == null || responseJson == "null")
                    return JObject.Parse(JsonConvert.SerializeObject(new CambiarEstadoResponse(new Fenberel.Wrapper.Entidades.Evento(TipoEventoEnum.OCURRIO_UN_ERROR_INTERNO))));
                else
                {
                    dynamic response = JObject.Parse(responseJson.ToString());
                    //Valida si hay errores y retorna un error en formato TipoEventoEnum
                    if (!Funciones.ValidarResponsePOM(response))
                    {
                        return JObject.Parse(JsonConvert.SerializeObject(new CambiarEstadoResponse(new Fenberel.Wrapper.Entidades.Evento(TipoEventoEnum.EXCEPCION_INTERNA))));
                    }
                    // On success the parsed POM response is returned unchanged.
                    return response;
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), LogEventLevel.Error);
                return JObject.Parse(JsonConvert.SerializeObject(new CambiarEstadoResponse(new Fenberel.Wrapper.Entidades.Evento(TipoEventoEnum.EXCEPCION_INTERNA))));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName), LogEventLevel.Information);
            }
        }

        /// <summary>
        /// Returns false only when Errors is present, has at least one item and the first item's
        /// code is non-null and not "01"; later items are not inspected.
        /// </summary>
        public static bool ValidarResponseToken(dynamic response)
        {
            // A null response or null Errors counts as success, so the method returns true.
            bool hayDatosResultado = response != null && response.Errors != null;
            int cantidadErrores = hayDatosResultado ? response.Errors.Count : 0;
            // Examples: Errors = [{code:"01"}] gives true; Errors = [{code:"05"}] gives false;
            // Errors = [] gives true because the count is zero.
            bool hayErroresResultado = cantidadErrores > 0 ? response.Errors[0].code != null && response.Errors[0].code != "01" : false;

            return !(hayDatosResultado && hayErroresResultado);
        }

        /// <summary>
        /// Fills _nombreDocumentoFus from the download response; failures are only logged, so the
        /// field keeps its previous value, initially empty.
        /// </summary>
        private void ObtenerNombreArchivoFus(WebClient webClient)
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio obtener nombre archivo FUS"), LogEventLevel.Information);
            try
            {
                if(!string.IsNullOrEmpty(webClient.ResponseHeaders["Content-Disposition"]))
                {
                    // Takes the text after "filename=" (9 characters) and removes double quotes,
                    // so attachment; filename="fus.pdf" yields fus.pdf.
                    _nombreDocumentoFus = webClient.ResponseHeaders["Content-Disposition"].Substring(webClient.ResponseHeaders["Content-Disposition"].IndexOf("filename=") + 9).Replace("\"", "");
                }              
            }
            catch (Exception)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Ocurrió un error en obtener nombre archivo FUS"), LogEventLevel.Error);
            }    
        }

        /// <summary>
        /// Reads the CRM user id from the current request headers and, if the user is found with a
        /// domain name, stores it in _legajo; otherwise _legajo is left unchanged.
        /// </summary>
        private void obtenerDomainName()
        {
            // Uses System.Web.HttpContext.Current, so it only works while handling an ASP.NET
            // request.
            string idUsuarioCRM = Funciones.ObtenerIdUsuarioCRM(System.Web.HttpContext.Current.Request.Headers);
            UsuarioCRM usuarioValidoCRM = ObtenerUsuarioValidoEnCRM(idUsuarioCRM);
            if (usuarioValidoCRM != null && usuarioValidoCRM.domainname != null)
            {
                _legajo = usuarioValidoCRM.domainname;
            }
        }
    }
}
