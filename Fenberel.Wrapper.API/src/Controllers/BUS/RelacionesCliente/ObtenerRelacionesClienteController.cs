/*
 * Exposes a GET endpoint that returns a client's relationships as a JSON object. Each call logs
 * its start and end, sets the log host id, and preloads _header. It then asks
 * ConsultaRelacionesCliente, configured from the entry named by ServiceName, for the
 * relationships, which arrive as an XmlDocument. That XML is converted to JSON text and parsed
 * into a JObject. Any exception is logged and returned as a single Message property.
 */
using Fenberel.Wrapper.Entidades.Log;
using System;
using System.Net.Http;
using System.Web.Http;
using Fenberel.Wrapper.Entidades;
using Fenberel.Core.Domain;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Fenberel.Core.Helpers;
using System.Xml;
using System.Net.Http.Formatting;
using Fenberel.Wrapper.Negocio.BUS;

namespace Fenberel.Wrapper.API.Controllers.BUS.RelacionesCliente
{
    public class ObtenerRelacionesClienteController : ControllerGenerica
    {
        private Logueo _logueo;
        private string ServiceName = "ObtenerRelacionesClienteBastanteo";
        public ObtenerRelacionesClienteController()
        {
            _loggerServices.objLogueo.setOrigen(OrigenExterno.API);

            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/ObtenerRelacionesCliente")]
        public object ObtenerRelacionesCliente(string IdHost)
        {
            // IdHost is replaced by the inherited idPersona, so the query-string value is not the
            // one used below.
            IdHost = idPersona;
            //LOG DE INICIO LLAMADA SERVICIO
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), Serilog.Events.LogEventLevel.Information);

            JObject resultado;

            try
            {
                _loggerServices.IdHost = IdHost;

                //PRECARGAMOS EL HEADER
                PrecargarHeader(IdHost, false);

                //LOG PARA LA LIBRERIA
                ConsultaRelacionesCliente obtenerRelaciones = new ConsultaRelacionesCliente(
                                                                        Configuracion.ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName)
                                                                        , _loggerServices);

                //CONSULTO EL SERVICIO
                XmlDocument Xml = obtenerRelaciones.ObtenerRelacionesCliente(_header, IdHost);
                // Json.NET converts an XmlDocument element by element, so an element a holding b
                // with text 1 becomes {"a":{"b":"1"}}, and attributes appear as @-prefixed
                // properties.
                string JsonSerializado = JsonConvert.SerializeObject(Xml);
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
