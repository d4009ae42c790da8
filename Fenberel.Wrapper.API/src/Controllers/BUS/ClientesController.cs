/*
 * Exposes a GET endpoint that fetches a client's current situation and returns it as a JSON
 * object. The constructor marks log entries as coming from the API. Each call logs its start and
 * end, preloads the shared _header for the person, and builds InfoClienteNegocio from the
 * configuration entry named by ServiceName. It then serializes the reply and parses it back into a
 * JObject. Any exception is logged and returned as a single Message property instead of
 * propagating.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.BUS;
using Fenberel.Wrapper.Negocio.BUS.InfoCliente;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.BUS
{
    public class ClientesController : ControllerGenerica
    {
        private Logueo _logueo;
        private string ServiceName = "ObtenerSituacionActual";
        public ClientesController()
        {
            _loggerServices.objLogueo.setOrigen(OrigenExterno.API);

            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/Clientes/ObtenerSituacionActual")]
        public object ObtenerSituacionActual(string IdPersona)
        {
            // The query-string argument is replaced by the inherited idPersona, so that value is
            // what the log host id, the header and the lookup all use.
            IdPersona = idPersona;
            //LOG DE INICIO LLAMADA SERVICIO
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), Serilog.Events.LogEventLevel.Information);

            JObject resultado;

            try
            {
                _loggerServices.IdHost = IdPersona;

                //PRECARGAMOS EL HEADER
                PrecargarHeader(IdPersona, true);

                //LOG PARA LA LIBRERIA
                InfoClienteNegocio recuperarDatosClientes = new InfoClienteNegocio(Configuracion.ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);

                //CONSULTO EL SERVICIO
                var JsonSerializado = JsonConvert.SerializeObject(recuperarDatosClientes.ObtenerSitucionActual(_header, IdPersona));
                // JObject.Parse throws when the serialized reply is not a JSON object; a null
                // reply serializes to null, for example, and so ends in the Message response
                // below.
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
