/*
 * Serves three POST endpoints for campaign data: campaigns for a client, campaigns for an officer
 * or that officer's team, and recording a client's answer to a campaign. Each path overwrites the
 * caller's person id in the request with idPersona from the base controller. It logs a start entry
 * and finds configuration by the current ServiceName. It then calls one
 * IntegrantesDeCampaniaNegocio method with a token from ObtenerToken and the filter or request
 * serialized to JSON. The result is serialized again and parsed into a JObject. A null result or
 * an exception yields a typed fallback object holding an event type and the log message id.
 * ServiceName is shared state: RespuestaCampania and both private helpers assign it before the
 * lookup, so the assignment must come before Find.
 */
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Negocio.POM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.POM.IntegrantesDeCampania
{
    public class IntegrantesDeCampaniaController : ControllerGenerica
    {
        private Fenberel.Wrapper.Entidades.Log.Logueo _logueo;
        /// <summary>
        /// Initial configuration key and log label. The other endpoints replace it with their own
        /// name before they do a lookup.
        /// </summary>
        private string ServiceName = "Campañas por Cliente";

        public IntegrantesDeCampaniaController()
        {
            // Sets the log origin before any action logs, and keeps the same logueo object in
            // _logueo.
            _loggerServices.objLogueo.setOrigen(OrigenExterno.Desplegable);
            _logueo = _loggerServices.objLogueo;
        }

        [HttpPost]
        [Route("api/IntegrantesDeCampania/CampaniasPorCliente")]
        public object CampaniasPorCliente([FromBody] Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Request.CampaniasPorClienteRequest request)
        {
            // Both ids come from the base controller's idPersona, so whatever values the body sent
            // for them are discarded.
            request.personaId = idPersona;
            request.memberId = idPersona;
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            try
            {
                // IdHost is set inside the try, after the start entry has been logged.
                _loggerServices.IdHost = idPersona;
                var objConfig = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (objConfig == null)
                {
                    _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("No se pudo obtener configuración ambiente", TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                }

                var CampaniasxClienteNeg = new IntegrantesDeCampaniaNegocio(objConfig, _loggerServices);

                // Only request.filtro is forwarded, as a JSON string; the person id goes
                // separately both to ObtenerToken and as an argument. Serializing a null result
                // gives "null", which the next check catches.
                var response = JsonConvert.SerializeObject(CampaniasxClienteNeg.GetCustomerCampaigns(ObtenerToken(idPersona), idPersona, JsonConvert.SerializeObject(request.filtro)));
                if (response == null || response == "null")
                {
                    return Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Campanias(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.NoResponde), new Guid(_loggerServices.objLogueo.MessageId))));
                }
                else
                {
                    return Newtonsoft.Json.Linq.JObject.Parse(response.ToString());
                }

            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                return (Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Campanias(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.Error), new Guid(_loggerServices.objLogueo.MessageId)))));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
            }
        }

        [HttpPost]
        [Route("api/IntegrantesDeCampania/CampaniasPorOficial")]
        public object CampaniasPorOficial([FromBody] Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.CampaniasPorOficialRequest request)
        {
            // The person id is forced from idPersona here, once, so both branches below use the
            // same value for the token and for IdHost.
            request.person_id = idPersona;
            _loggerServices.IdHost = request.person_id;

            // A value of 1 selects the team ("Mi Equipo") list. For example, 0, 2 or any other
            // value goes to the single-officer query.
            switch (request.respuesta_campanias_por_oficial)
            {
                case 1:
                    return ObtenerIntegrantesDeCampaniaMiEquipo(request);
                default:
                    return ObtenerCampaniasPorOficial(request);
            }
        }

        [HttpPost]
        [Route("api/IntegrantesDeCampania/RespuestaCampania")]
        public object RespuestaCampania([FromBody] Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.RespuestaCampaniaRequest request)
        {
            // Overwrites arrangement.id_host, so the whole request is serialized with the
            // server-side id and sent on to CampaignAnswer.
            request.arrangement.id_host = idPersona;

            // Must come before Find, because the configuration entry is looked up under this name
            // rather than the one set in the field initializer.
            ServiceName = "RespuestaCampania";

            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            try
            {
                _loggerServices.IdHost = request.arrangement.id_host;
                var objConfig = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (objConfig == null)
                {
                    _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("No se pudo obtener configuración ambiente", TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                }

                var RespuestaCampaniaNeg = new IntegrantesDeCampaniaNegocio(objConfig, _loggerServices);

                // The full request object, including the id overwritten above, is serialized and
                // passed along with a token for that same id.
                var response = JsonConvert.SerializeObject(RespuestaCampaniaNeg.CampaignAnswer(ObtenerToken(request.arrangement.id_host), JsonConvert.SerializeObject(request)));
                if (response == null || response == "null")
                {
                    return Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.IntegrantesDeCampania.RespuestaCampania(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.NoResponde), new Guid(_loggerServices.objLogueo.MessageId))));
                }
                else
                {
                    return Newtonsoft.Json.Linq.JObject.Parse(response.ToString());
                }

            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                return (Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.IntegrantesDeCampania.RespuestaCampania(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.Error), new Guid(_loggerServices.objLogueo.MessageId)))));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
            }
        }

        private object ObtenerCampaniasPorOficial(Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.CampaniasPorOficialRequest request)
        {
            // Sets the lookup name. This method and the team helper use the same configuration
            // entry.
            ServiceName = "CampaniasPorOficial";

            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            try
            {
                var objConfig = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (objConfig == null)
                {
                    _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("No se pudo obtener configuración ambiente", TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                }

                var CampaniasPorOficialNeg = new IntegrantesDeCampaniaNegocio(objConfig, _loggerServices);

                // officer_id from the body selects the officer, while the token is obtained for
                // the caller's forced person_id.
                var response = JsonConvert.SerializeObject(CampaniasPorOficialNeg.GetOfficerCampaigns(ObtenerToken(request.person_id), request.officer_id, JsonConvert.SerializeObject(request.filtro)));

                if (response == null || response == "null")
                {
                    // A null result produces a CampaniasPorOficial fallback marked as not
                    // responding.
                    return Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.IntegrantesDeCampania.CampaniasPorOficial(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.NoResponde), new Guid(_loggerServices.objLogueo.MessageId))));
                }
                else
                {
                    return Newtonsoft.Json.Linq.JObject.Parse(response.ToString());
                }

            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                return (Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Campanias(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.Error), new Guid(_loggerServices.objLogueo.MessageId)))));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
            }
        }

        private object ObtenerIntegrantesDeCampaniaMiEquipo(Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.CampaniasPorOficialRequest request)
        {
            ServiceName = "CampaniasPorOficial";

            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            // Logs a second start entry so that team-list calls can be told apart from
            // single-officer calls, which share the same ServiceName.
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio llamada Integrantes de Campania Mi Equipo"));
            try
            {
                var objConfig = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (objConfig == null)
                {
                    _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("No se pudo obtener configuración ambiente", TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                }

                var CampaniasPorOficialMiEquipoNeg = new IntegrantesDeCampaniaNegocio(objConfig, _loggerServices);

                // Calls GetCampaignsByOfficerList with the same token, officer_id and filter
                // arguments as the single-officer path.
                var response = JsonConvert.SerializeObject(CampaniasPorOficialMiEquipoNeg.GetCampaignsByOfficerList(ObtenerToken(request.person_id), request.officer_id, JsonConvert.SerializeObject(request.filtro)));

                // There is no null check here. The serialized result is parsed directly, so any
                // Parse exception lands in the catch below.
                return Newtonsoft.Json.Linq.JObject.Parse(response.ToString());

            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                return (Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Campanias(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.Error), new Guid(_loggerServices.objLogueo.MessageId)))));
            }
            finally
            {
                // Both end entries are written on every exit path, in the reverse order of the two
                // start entries.
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin llamada Integrantes de Campania Mi Equipo"));
            }
        }
    }
}
