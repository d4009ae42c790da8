/*
 * Exposes a GET endpoint that returns a client's basic delinquency and legal data as a JSON
 * object. The constructor marks log entries as coming from the API. Each call logs its start and
 * end, sets the log host id, preloads _header, and builds ObtenerDatosBasicosMoraYLegales from the
 * configuration entry named by ServiceName. The reply is reshaped into a JObject by a
 * serialize-and-parse round trip. Any exception is logged and returned as a single Message
 * property.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.BUS.MorayLegales;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.BUS.Mora
{
    public class MoraController : ControllerGenerica
    {
        private Logueo _logueo;
        private string ServiceName = "ObtenerDatosBasicosMoraYLegalesPorIdCliente";
        public MoraController()
        {
            _loggerServices.objLogueo.setOrigen(OrigenExterno.API);

            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/Mora/ObtenerMoraPorCliente")]
        public object ObtenerMoraPorCliente(string IdPersona)
        {
            // The incoming IdPersona is overwritten by the inherited idPersona, so the
            // query-string value is not the one that gets queried.
            IdPersona = idPersona;
            //LOG DE INICIO LLAMADA SERVICIO
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), Serilog.Events.LogEventLevel.Information);

            JObject resultado;

            try
            {
                _loggerServices.IdHost = IdPersona;

                //PRECARGAMOS EL HEADER
                PrecargarHeader(IdPersona, false);

                //LOG PARA LA LIBRERIA
                ObtenerDatosBasicosMoraYLegales ObtenerMoraLegales = new ObtenerDatosBasicosMoraYLegales(
                                                                        Configuracion.ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName)
                                                                        , _loggerServices);

                //CONSULTO EL SERVICIO
                string JsonSerializado = JsonConvert.SerializeObject(ObtenerMoraLegales.ObtenerDatosBasicosMoraYLegalesPorIdCliente(_header, IdPersona));
                // A reply that does not serialize to a JSON object, such as null, makes Parse
                // throw and ends in the Message response.
                resultado = JObject.Parse(JsonSerializado);

            }
            catch (Exception msg)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + msg, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                resultado = new JObject(new JProperty("Message", msg.Message));
            }
            finally
            {
                //LOG DE TERMINO LLAMADA SERVICIO
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName), Serilog.Events.LogEventLevel.Information);
            }

            return resultado;
        }
    }
}
