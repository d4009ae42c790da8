/*
 * Serves a GET that returns a person's FIMA holdings as JSON. It logs a start line, prepares the
 * shared request header, looks up the service's environment settings, calls the business class and
 * returns its result as a JObject. Any exception becomes a JSON object with only a Message field,
 * and an end line is logged in every case.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;
using Fenberel.Wrapper.Negocio;
using Fenberel.Wrapper.Entidades;
using Newtonsoft.Json.Linq;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Negocio.BUS.FIMA;

namespace Fenberel.Wrapper.API.Controllers.BUS.FIMA
{
    public class ListarTenenciaFIMAController : ControllerGenerica
    {
        Logueo _logueo;

        private string ServiceName = "ListarTenenciaFIMA";

        public ListarTenenciaFIMAController()
        {
            //agregado para logs
            _loggerServices.objLogueo.setOrigen(OrigenExterno.WebSite);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }


        [HttpGet]
        [Route("api/Tenencias/ListarTenenciaFIMA")]
        public Object ListarTenenciaFIMA(string IdPersona)
        {
            // The query-string value is replaced by the inherited idPersona field, so the lookup,
            // header and host id all use that field, not what the caller sent.
            IdPersona = idPersona;
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            Object rta;
            try
            {
                _loggerServices.IdHost = IdPersona;
                PrecargarHeader(IdPersona, false);
                // Picks the first settings entry whose Nombre equals ServiceName exactly.
                var _configuracion = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                TenenciaFIMANegocio business = new TenenciaFIMANegocio(_configuracion, _loggerServices);

                var response = business.ObtenerTenenciaFIMA(_header, IdPersona);
                                
                string json = JsonConvert.SerializeObject(response);
                rta = JObject.Parse(json);
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                rta = JObject.Parse(JsonConvert.SerializeObject(new { Message = "Error en " + ServiceName }));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
            }
            return rta;
        }
    }
}
