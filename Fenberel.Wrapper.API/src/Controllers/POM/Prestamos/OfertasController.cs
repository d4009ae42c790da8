/*
 * Exposes loan-offer and loan-application endpoints that fill identity fields from the
 * authenticated context, call a PrestamosNegocio method and return its result as a JObject. Each
 * step looks up an environment configuration entry whose Nombre equals the current ServiceName,
 * builds PrestamosNegocio with it, and passes a token from ObtenerToken for the person. Exceptions
 * are logged and turned into a response carrying an event type and the log MessageId as a Guid.
 * SimulaActualizaOferta and CrearActualizaSolicitud first update the offer, check the update
 * response, then simulate or create an application using the first returned offer and line.
 * ServiceName is one instance field that each action and private helper overwrites, so the "Fin"
 * log line shows the last name set.
 */
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades.Prestamos;
using Fenberel.Wrapper.Entidades.Prestamos.CrearSolicitud.Genericas;
using Fenberel.Wrapper.Entidades.Prestamos.CrearSolicitud.Genericas.Request;
using Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas;
using Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas.Request;
using Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas;
using Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request;
using Fenberel.Wrapper.Negocio;
using Fenberel.Wrapper.Negocio.POM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web;
using System.Web.Http;
using Linea = Fenberel.Wrapper.Entidades.Prestamos.CrearSolicitud.Genericas.Linea;
namespace Fenberel.Wrapper.API.Controllers.POM.Prestamos
{
    /// <summary>
    /// Relies on inherited members such as idPersona, usuarioCRM, _loggerServices,
    /// ConfiguracionAmbiente, ObtenerToken and ObtenerUsuarioValidoEnCRM, none of which are
    /// declared in this class.
    /// </summary>
    public class OfertasController : ControllerGenerica
    {
        /// <summary>
        /// Refers to the same object as _loggerServices.objLogueo, captured after its origin is
        /// set; each log entry below is built through its Get method.
        /// </summary>
        private readonly Logueo _logueo;
        /// <summary>
        /// Serves both as the configuration lookup key and as the name in Inicio/Fin/Error log
        /// text; later methods reassign it before their own lookup.
        /// </summary>
        private string ServiceName = "PideOfertaPOM";
        /// <summary>
        /// Filled only by obtenerDomainName with the CRM user's domainname and used for the
        /// read-only role check; it stays empty when no user or domainname is found.
        /// </summary>
        private string _legajo = "";

        public OfertasController()
        {
            // The origin is set before _logueo is captured, so every entry built through _logueo
            // carries the SFDC origin.
            _loggerServices.objLogueo.setOrigen(OrigenExterno.SFDC);
            _logueo = _loggerServices.objLogueo;
        }

        [Route("api/Ofertas/PideOferta")]
        public object PideOferta([FromBody] global::Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas.Request.PideOfertaRequest request)
        {
            // Client-sent identity is replaced with the authenticated person, both on the request
            // and in the nested IdHost. These lines run before the try, so a null requestBody,
            // PersonaEvaluar or DatosComunes raises an exception that the catch below does not
            // handle.
            request.personaId = this.idPersona;
            request.requestBody.PersonaEvaluar.DatosComunes.IdHost = this.idPersona;
            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            
            try
            {
                // Tags the following log entries with this person's host id.
                _loggerServices.IdHost = request.personaId;

                // Returns the entry whose Nombre equals ServiceName, here "PideOfertaPOM", or null
                // when none matches.
                var _config = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                // A missing entry is only logged (WARNING type at Error level); execution
                // continues and PrestamosNegocio receives null.
                if (_config == null)
                {
                    _loggerServices.SetDataLog(_logueo.Get("No se pudo obtener configuración ambiente", TipoLog.WARNING), Serilog.Events.LogEventLevel.Error);
                }

                var objRedis = new PrestamosNegocio(_config, _loggerServices);


                // The business result is serialized to a JSON string and re-parsed below, so the
                // action returns a JObject whatever type GetPideOferta produces.
                var result = JsonConvert.SerializeObject(objRedis.GetPideOferta(ObtenerToken(request.personaId), request));

                if (result != null)
                {
                    return JObject.Parse(result.ToString());
                }
                else
                {
                    // Fallback built with NO_RESPONDE_API_EXTERNA; new Guid requires MessageId to
                    // be a valid Guid string or it throws.
                    return JObject.Parse(JsonConvert.SerializeObject(new PideOfertaResponse(new Evento(TipoEventoEnum.NO_RESPONDE_API_EXTERNA), new Guid(_loggerServices.objLogueo.MessageId))));
                }
            }
            catch (Exception ex)
            {
                // Any exception from configuration, token, business call or parsing lands here,
                // logged with its full text.
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: {ex}", TipoLog.Error), Serilog.Events.LogEventLevel.Error);

                // Failures map to EXCEPCION_REDIS. Because this Guid is created inside the catch,
                // a malformed MessageId here would propagate out of the action.
                return JObject.Parse(JsonConvert.SerializeObject(new PideOfertaResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                // Runs on every exit path, including the returns above, so each request logs
                // exactly one Fin line.
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }
        }

        [Route("api/Ofertas/DominioProducto")]
        public object DominioProducto([FromBody] DominioProductoRequest request)
        {
            // Person and legajo from the authenticated context overwrite whatever the body held
            // before the business call sees the request.
            request.idPersona = this.idPersona;
            request.legajo = this.usuarioCRM.legajo;
            // Sets the lookup key before the Inicio log so both use "ObtenerDominioPOM".
            ServiceName = "ObtenerDominioPOM";
            // Writes to the Windows event log with "Application" as the source name, in addition
            // to the Serilog-based log.
            EventLog.WriteEntry("Application", "Inicio de ObtenerDominioPOM.");

            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            
            try
            {
                _loggerServices.IdHost = request.idPersona;

                var _config = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (_config == null)
                {
                    _loggerServices.SetDataLog(_logueo.Get("No se pudo obtener configuración ambiente", TipoLog.WARNING), Serilog.Events.LogEventLevel.Error);
                }

                var objRedis = new PrestamosNegocio(_config, _loggerServices);
               
                // Passes the whole request, with the overwritten idPersona and legajo, plus a
                // token for that person.
                var result = JsonConvert.SerializeObject(objRedis.GetDominioProducto(ObtenerToken(request.idPersona), request));
                
                if (result != null)
                {
                    return JObject.Parse(result.ToString());
                }
                else
                {
                    return JObject.Parse(JsonConvert.SerializeObject(new DominioProductoResponse(new Evento(TipoEventoEnum.NO_RESPONDE_API_EXTERNA), new Guid(_loggerServices.objLogueo.MessageId))));
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: {ex}", TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                // Duplicates the exception into the Windows event log.
                EventLog.WriteEntry("Application", "Exception in DominioProducto.\n" + ex.ToString());

                return JObject.Parse(JsonConvert.SerializeObject(new DominioProductoResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }
        }

        [HttpGet]
        [Route("api/Ofertas/ConsultaPorIdHost")]
        public object ConsultaPorIdHost(string idPersona)
        {
            // The query-string idPersona is discarded and replaced by the authenticated person, so
            // the parameter does not change the result.
            idPersona = this.idPersona;
            // Overwrites the shared ServiceName so the lookup below finds "ConsultaPorIdHostPOM".
            ServiceName = "ConsultaPorIdHostPOM";
            
            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            
            try
            {
                _loggerServices.IdHost = idPersona;

                var _config = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (_config == null)
                {
                    _loggerServices.SetDataLog(_logueo.Get("No se pudo obtener configuración ambiente", TipoLog.WARNING), Serilog.Events.LogEventLevel.Error);
                }

                var objRedis = new PrestamosNegocio(_config, _loggerServices);
               
                // Only the token is passed; the person is identified solely through it.
                var result = JsonConvert.SerializeObject(objRedis.GetConsultaPorIdHost(ObtenerToken(idPersona)));
                
                if (result != null)
                {
                    return JObject.Parse(result.ToString());
                }
                else
                {
                    return JObject.Parse(JsonConvert.SerializeObject(new ConsultaPorIdHostResponse(new Evento(TipoEventoEnum.NO_RESPONDE_API_EXTERNA), new Guid(_loggerServices.objLogueo.MessageId))));
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: {ex}", TipoLog.Error), Serilog.Events.LogEventLevel.Error);

                return JObject.Parse(JsonConvert.SerializeObject(new ConsultaPorIdHostResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }
        }

        [HttpPut]
        [Route("api/Ofertas/SimulaActualizaOferta")]
        public object SimulaActualizaOferta([FromBody] global::Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request.SimulaActualizaOfertaRequest request)
        {
            // The identity overwrite happens before the soloSimula branch, so both paths use the
            // authenticated person and CRM legajo.
            request.idPersona = this.idPersona;
            request.legajo = this.usuarioCRM.legajo;
            ServiceName = "SimulaActualizaOferta";
            EventLog.WriteEntry("Application", "Inicio in SimulaActualizaOferta.");
            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            
            try
            {
                _loggerServices.IdHost = request.idPersona;
                // soloSimula true simulates with the caller's request as is; false first updates
                // the offer and then simulates the updated line.
                if(request.soloSimula)
                {
                    return SimularOferta(request);
                }
                else
                {                    
                    // ActualizarOferta does not throw; failures come back inside the returned
                    // response, which is checked next.
                    var actualizaOferta = ActualizarOferta(request);

                    // On any of the three failure shapes (null Datum with errors, null Datum,
                    // empty Datum) the mapped error response is returned and no simulation runs.
                    if(!VerificarRespuestaActualizaOferta(actualizaOferta))
                    {
                        return ObtenerRespuestaParaDevolverSegunTipoError(actualizaOferta);
                    }
                    // The second simulation carries only identity and the IdLinea of the first
                    // line of the first offer; other fields of the caller's simulation request are
                    // not forwarded. Datum is known to be non-empty here, but an empty Lineas
                    // yields null and the NullReferenceException is caught below as
                    // EXCEPCION_REDIS.
                    return SimularOferta(new SimulaActualizaOfertaRequest
                    {
                        idPersona = request.idPersona,
                        legajo = request.legajo,
                        simulaOfertaRequest = new SimulaOfertaRequest
                        {
                            IdLinea = actualizaOferta.Datum.FirstOrDefault().Lineas.FirstOrDefault().IdLinea
                        }
                    });
                }                
            }
            catch (Exception ex)
            {
                // By this point ServiceName may have been changed by ActualizarOferta or
                // SimularOferta, so the logged name is the last one set.
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: {ex}", TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                EventLog.WriteEntry("Application", "Exception in SimulaActualizaOferta.\n" + ex.ToString());

                return JObject.Parse(JsonConvert.SerializeObject(new SimulaOfertaResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }
        }

        [HttpGet]
        [Route("api/Solicitud/ConsultaSolicitudPorIdHost")]
        public object ConsultaSolicitudesIdHost(string idPersona, string legajo)
        {
            // Both query-string values are replaced by the authenticated person and the CRM user's
            // legajo.
            idPersona = this.idPersona;
            legajo = this.usuarioCRM.legajo;
            ServiceName = "ConsultaSolicitudesIdHostPOM";

            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            
            try
            {
                _loggerServices.IdHost = idPersona;

                var _config = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (_config == null)
                {
                    _loggerServices.SetDataLog(_logueo.Get("No se pudo obtener configuración ambiente", TipoLog.WARNING), Serilog.Events.LogEventLevel.Error);
                }

                var objRedis = new PrestamosNegocio(_config, _loggerServices);
                
                // Unlike ConsultaPorIdHost, the legajo is passed to the business layer alongside
                // the token.
                var result = JsonConvert.SerializeObject(objRedis.GetConsultaSolicitudPorIdHost(ObtenerToken(idPersona), legajo));
                
                if (result != null)
                {
                    return JObject.Parse(result.ToString());
                }
                else
                { 
                    return JObject.Parse(JsonConvert.SerializeObject(new ConsultaSolicitudPorIdHostResponse(new Evento(TipoEventoEnum.NO_RESPONDE_API_EXTERNA), new Guid(_loggerServices.objLogueo.MessageId))));
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: {ex}", TipoLog.Error), Serilog.Events.LogEventLevel.Error);

                return JObject.Parse(JsonConvert.SerializeObject(new ConsultaSolicitudPorIdHostResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }
        }

        [HttpGet]
        [Route("api/Solicitud/ConsultaSolicitudPorOrderId")]
        public object ConsultaSolicitudesOrderId(string idPersona, string legajo, string idSolicitud)
        {
            // Only idSolicitud keeps the caller-supplied value; idPersona and legajo come from the
            // authenticated context.
            idPersona = this.idPersona;
            legajo = this.usuarioCRM.legajo;
            ServiceName = "ConsultaSolicitudesOrderIdPOM";

            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            
            try
            {
                _loggerServices.IdHost = idPersona;

                var _config = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (_config == null)
                {
                    _loggerServices.SetDataLog(_logueo.Get("No se pudo obtener configuración ambiente", TipoLog.WARNING), Serilog.Events.LogEventLevel.Error);
                }

                var objRedis = new PrestamosNegocio(_config, _loggerServices);
               
                // idSolicitud is forwarded unchanged and may be null if the query string omits it.
                var result = JsonConvert.SerializeObject(objRedis.GetConsultaSolicitudPorOrderId(ObtenerToken(idPersona), legajo, idSolicitud));
                
                if (result != null)
                {
                    return JObject.Parse(result.ToString());
                }
                else
                {
                    // The fallback uses the ConsultaSolicitudPorIdHostResponse type with
                    // NO_RESPONDE_API_EXTERNA.
                    return JObject.Parse(JsonConvert.SerializeObject(new ConsultaSolicitudPorIdHostResponse(new Evento(TipoEventoEnum.NO_RESPONDE_API_EXTERNA), new Guid(_loggerServices.objLogueo.MessageId))));
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: {ex}", TipoLog.Error), Serilog.Events.LogEventLevel.Error);

                return JObject.Parse(JsonConvert.SerializeObject(new ConsultaSolicitudPorIdHostResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }
        }

        [HttpPost]
        [Route("api/Solicitud/CrearActualizaSolicitud")]
        public object CrearActualizaSolicitud([FromBody] SimulaActualizaOfertaRequest request)
        {
            // Identity is overwritten before the role check, offer update and application creation
            // that follow.
            request.idPersona = this.idPersona;
            request.legajo = this.usuarioCRM.legajo;
            ServiceName = "CrearSolicitudPrestamoPOM";

            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            
            try
            {
                _loggerServices.IdHost = request.idPersona;

                // Must run before the role check because it is what fills _legajo from the CRM
                // user header.
                obtenerDomainName();

                // The read-only roles configuration is looked up by a fixed name, independent of
                // ServiceName.
                var _roles = ConfiguracionAmbiente.Find(a => a.Nombre == "RolesSoloLectura");

                var _obtenerRoles = new PrestamosNegocio(_roles, _loggerServices);
                // The check uses _legajo (the CRM domainname), not request.legajo; when no
                // domainname was found it receives an empty string.
                if(_obtenerRoles.esRolSoloLectura(_legajo))
                {
                    _loggerServices.SetDataLog(_logueo.Get("El usuario tiene rol solo lectura", TipoLog.WARNING), Serilog.Events.LogEventLevel.Error);
                    // A read-only user gets ROL_SOLO_LECTURA before any offer update or
                    // application is attempted.
                    return JObject.Parse(JsonConvert.SerializeObject(new SimulaOfertaResponse(new Evento(global::Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.ROL_SOLO_LECTURA), new Guid(_loggerServices.objLogueo.MessageId))));
                }

                // Updates the offer first, since the application is created from the offer and
                // line ids it returns.
                var actualizaOferta = ActualizarOferta(request);

                if(!VerificarRespuestaActualizaOferta(actualizaOferta))
                {
                    return ObtenerRespuestaParaDevolverSegunTipoError(actualizaOferta);
                }

                // Builds the application from the first returned offer: its IdOferta and a single
                // Linea with the first line's IdLinea and MarcaFuerzaOferta set to the string
                // "true".
                return CrearSolicitud(new CrearSolicitudRequest
                {
                    idPersona = request.idPersona,
                    legajo = request.legajo,
                    solicitudRequest = new SolicitudRequest
                    {
                        IdOferta = actualizaOferta.Datum.FirstOrDefault().IdOferta,
                        Lineas = new List<Linea>
                        {
                            new Linea
                            {
                                IdLinea = actualizaOferta.Datum.FirstOrDefault().Lineas.FirstOrDefault().IdLinea,
                                MarcaFuerzaOferta = "true"
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: {ex}", TipoLog.Error), Serilog.Events.LogEventLevel.Error);

                return JObject.Parse(JsonConvert.SerializeObject(new SimulaOfertaResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                // On success CrearSolicitud has set ServiceName to "CrearSolicitudPrestamoPOM";
                // after an early error return it still reads "ActualizaOfertaPOM".
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }
        }

        /// <summary>
        /// Repeats the checks of VerificarRespuestaActualizaOferta in the same order, turning the
        /// failure shape into a SimulaOfertaResponse JObject.
        /// </summary>
        private object ObtenerRespuestaParaDevolverSegunTipoError(ActualizaOfertaResponse actualizaOferta)
        {
            EventLog.WriteEntry("Application", "Inicio in ObtenerRespuestaParaDevolverSegunTipoError.");
            // Errors must be non-null whenever Datum is null, since Any() is called on it. Only
            // the first error's code decides the event, e.g. code "01" gives NO_HAY_OFERTAS.
            if(actualizaOferta.Datum == null && actualizaOferta.Errors.Any())
            {
                return JObject.Parse(JsonConvert.SerializeObject(new SimulaOfertaResponse(new Evento(ObtenerTipoEvento(actualizaOferta.Errors.FirstOrDefault().code)), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            else if(actualizaOferta.Datum == null)
            {
                // Datum null with no errors is reported as EXCEPCION_REDIS.
                return JObject.Parse(JsonConvert.SerializeObject(new SimulaOfertaResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            else if(!actualizaOferta.Datum.Any())
            {
                // An empty Datum list means the update found nothing, reported as NO_HAY_OFERTAS.
                return JObject.Parse(JsonConvert.SerializeObject(new SimulaOfertaResponse(new Evento(TipoEventoEnum.NO_HAY_OFERTAS), new Guid(_loggerServices.objLogueo.MessageId))));
            }

            // Reached only when Datum has items, a case VerificarRespuestaActualizaOferta treats
            // as success; it maps to EXCEPCION_REDIS.
            return JObject.Parse(JsonConvert.SerializeObject(new SimulaOfertaResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
        }

        /// <summary>
        /// Returns true only when Datum is non-null and has at least one item; each failing case is
        /// logged before returning false.
        /// </summary>
        private bool VerificarRespuestaActualizaOferta(ActualizaOfertaResponse actualizaOferta)
        {
            EventLog.WriteEntry("Application", "Inicio in VerificarRespuestaActualizaOferta.");
            if(actualizaOferta.Datum == null && actualizaOferta.Errors.Any())
            {
                _loggerServices.SetDataLog(_logueo.Get("Error en el actualiza oferta", TipoLog.Error), Serilog.Events.LogEventLevel.Error);        
                return false;
            }
            else if(actualizaOferta.Datum == null)
            {
                _loggerServices.SetDataLog(_logueo.Get("Error en el actualiza oferta. El objeto Datum es nulo y el objeto Errors se encuentra vacío", TipoLog.Error), Serilog.Events.LogEventLevel.Error);        
                return false;
            }
            else if(!actualizaOferta.Datum.Any())
            {
                // An empty result is logged at the default level rather than as an error.
                _loggerServices.SetDataLog(_logueo.Get("El actualiza ofertas no me devolvió datos"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exact string match on the code: "00" OK, "01" NO_HAY_OFERTAS, "02" EXCEPCION_REDIS, "03"
        /// VENCIDO, "04" NO_RESPONDE_API_EXTERNA.
        /// </summary>
        private TipoEventoEnum ObtenerTipoEvento(string code)
        {
            switch(code)
            {
                case "00":
                    return TipoEventoEnum.OK;
                case "01":
                    return TipoEventoEnum.NO_HAY_OFERTAS;
                case "02":
                    return TipoEventoEnum.EXCEPCION_REDIS;
                case "03":
                    return TipoEventoEnum.VENCIDO;
                case "04":
                    return TipoEventoEnum.NO_RESPONDE_API_EXTERNA;
            }

            // Null, unknown or differently padded codes such as "1" all fall through to
            // EXCEPCION_REDIS.
            return TipoEventoEnum.EXCEPCION_REDIS;
        }

        /// <summary>
        /// Reads the CRM user id from the current HTTP request headers, so it only works while
        /// HttpContext.Current is set during a request.
        /// </summary>
        private void obtenerDomainName()
        {
            //Obtengo usuario de cabecera
            var idUsuario = Funciones.ObtenerIdUsuarioCRM(HttpContext.Current.Request.Headers);

            //Valido que el usuario exista
            var usuario = ObtenerUsuarioValidoEnCRM(idUsuario);
            // When the user is not found or has no domainname, _legajo keeps its previous value,
            // which starts as empty.
            if (usuario is null || usuario.domainname is null)
            {
                return;
            }

            _legajo = usuario.domainname;
        }

        private object SimularOferta(global::Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request.SimulaActualizaOfertaRequest request)
        {
            // Reassigns the shared ServiceName, so the calling action's finally logs "Fin
            // SimulaOfertaPOM".
            ServiceName = "SimulaOfertaPOM";
            EventLog.WriteEntry("Application", "Inicio in SimularOferta.");
            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            
            try
            {
                var _config = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (_config == null)
                {
                    _loggerServices.SetDataLog(_logueo.Get("No se pudo obtener configuración ambiente", TipoLog.WARNING), Serilog.Events.LogEventLevel.Error);
                }

                var objRedis = new PrestamosNegocio(_config, _loggerServices);
               
                // The token is derived from request.idPersona, which callers have already
                // overwritten with the authenticated person.
                var result = JsonConvert.SerializeObject(objRedis.GetSimulaOferta(ObtenerToken(request.idPersona), request));
                
                if (result != null)
                {
                    return JObject.Parse(result.ToString());
                }
                else
                { 
                    // Fallback response when the serialized result is null, tagged
                    // NO_RESPONDE_API_EXTERNA.
                    return JObject.Parse(JsonConvert.SerializeObject(new SimulaOfertaResponse(new Evento(TipoEventoEnum.NO_RESPONDE_API_EXTERNA), new Guid(_loggerServices.objLogueo.MessageId))));
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: {ex}", TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                EventLog.WriteEntry("Application", "Exception in SimularOferta.\n" + ex.ToString());

                // Errors are returned as a JObject, not rethrown, so callers return this value
                // directly.
                return JObject.Parse(JsonConvert.SerializeObject(new SimulaOfertaResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }
        }

        private object CrearSolicitud(global::Fenberel.Wrapper.Entidades.Prestamos.CrearSolicitud.Genericas.Request.CrearSolicitudRequest request)
        {
            // Resets the lookup key, since ActualizarOferta changed ServiceName to
            // "ActualizaOfertaPOM" in between.
            ServiceName = "CrearSolicitudPrestamoPOM";
            
            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            
            try
            {
                var _config = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (_config == null)
                {
                    _loggerServices.SetDataLog(_logueo.Get("No se pudo obtener configuración ambiente", TipoLog.WARNING), Serilog.Events.LogEventLevel.Error);
                }

                var objRedis = new PrestamosNegocio(_config, _loggerServices);
               
                // The request built by CrearActualizaSolicitud, with IdOferta and one line, is
                // sent with a token for its idPersona.
                var result = JsonConvert.SerializeObject(objRedis.GetCrearSolicitud(ObtenerToken(request.idPersona), request));
                
                if (result != null)
                {
                    return JObject.Parse(result.ToString());
                }
                else
                { 
                    return JObject.Parse(JsonConvert.SerializeObject(new CrearSolicitudResponse(new Evento(TipoEventoEnum.NO_RESPONDE_API_EXTERNA), new Guid(_loggerServices.objLogueo.MessageId))));
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: {ex}", TipoLog.Error), Serilog.Events.LogEventLevel.Error);

                return JObject.Parse(JsonConvert.SerializeObject(new CrearSolicitudResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }
        }

        /// <summary>
        /// Returns the typed response instead of a JObject so callers can inspect Datum and Errors;
        /// every path, including exceptions, yields an object.
        /// </summary>
        private ActualizaOfertaResponse ActualizarOferta(global::Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request.SimulaActualizaOfertaRequest request)
        {
            ServiceName = "ActualizaOfertaPOM";
            EventLog.WriteEntry("Application", "Inicio in ActualizarOferta.");
            // Starts with an empty response so result is assigned on every path before the return.
            ActualizaOfertaResponse result = new ActualizaOfertaResponse();
            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            
            try
            {
                var _config = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (_config == null)
                {
                    _loggerServices.SetDataLog(_logueo.Get("No se pudo obtener configuración ambiente", TipoLog.WARNING), Serilog.Events.LogEventLevel.Error);
                }

                var objRedis = new PrestamosNegocio(_config, _loggerServices);
               
                // The business result is kept as the typed object; the JSON form below is used
                // only for validation.
                result = objRedis.GetActualizaOferta(ObtenerToken(request.idPersona), request);
               
                var resultJSON = JsonConvert.SerializeObject(result);
                
                if (resultJSON == null)
                {
                    result = new ActualizaOfertaResponse(new Evento(TipoEventoEnum.NO_RESPONDE_API_EXTERNA), new Guid(_loggerServices.objLogueo.MessageId));
                }
                else
                {
                    // The serialized result is parsed and checked by ValidarResponsePOM; when the
                    // check fails the business result is replaced by an EXCEPCION_REDIS response.
                    if(!Fenberel.Wrapper.Entidades.Funciones.ValidarResponsePOM(Newtonsoft.Json.Linq.JObject.Parse(resultJSON.ToString())))
                    {
                        result = new ActualizaOfertaResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId));
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: {ex}", TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                EventLog.WriteEntry("Application", "Exception in ActualizarOferta.\n" + ex.ToString());

                // On exception the caller receives an EXCEPCION_REDIS response object, which it
                // then checks through VerificarRespuestaActualizaOferta.
                result = new ActualizaOfertaResponse(new Evento(TipoEventoEnum.EXCEPCION_REDIS), new Guid(_loggerServices.objLogueo.MessageId));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }
            // Returned after the finally block has logged Fin with "ActualizaOfertaPOM".
            return result;
        }
    }
}
