/*
 * Exposes a GET endpoint that lists a client's current claims and returns them as a JSON object.
 * The person id is left-padded with zeros before use. Each call then logs its start and end,
 * preloads _header with the padded id, and queries ConsultaGestionReclamosYSolicitudes, configured
 * from the entry named by ServiceName. The serialized reply is parsed into a JObject. Exceptions
 * inside the try are logged and returned as a single Message property.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.BUS.ListarReclamos;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fenberel.Wrapper.API.Controllers.BUS.Reclamos
{
    public class ReclamosController : ControllerGenerica
    {
        private Logueo _logueo;
        private string ServiceName = "ListarReclamos";
        public ReclamosController()
        {
            _loggerServices.objLogueo.setOrigen(OrigenExterno.API);

            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/Reclamos/ListarReclamosPorCliente")]
        public object ListarReclamosPorCliente(string IdPersona)
        {

            // The inherited idPersona replaces the argument and is padded with leading zeros to 10
            // characters, so 12345 becomes 0000012345; longer ids are left as they are. This runs
            // before the try, so a failure here does not become a Message response.
            int cantCaracteres = 10;
            IdPersona = idPersona;
            while (IdPersona.Length < cantCaracteres)
            {
                IdPersona = "0" + IdPersona;
            }

            //LOG DE INICIO LLAMADA SERVICIO
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), Serilog.Events.LogEventLevel.Information);

            JObject resultado;

            try
            {
                _loggerServices.IdHost = IdPersona;

                //PRECARGAMOS EL HEADER
                PrecargarHeader(IdPersona, false);

                //LOG PARA LA LIBRERIA
                ConsultaGestionReclamosYSolicitudes GestionReclamos = new ConsultaGestionReclamosYSolicitudes(Configuracion.ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);

                //CONSULTO EL SERVICIO
                string JsonSerializado = JsonConvert.SerializeObject(GestionReclamos.ListarReclamosVigentes(_header, IdPersona));
                // Parse throws when the reply does not serialize to a JSON object, such as null,
                // which leads to the Message response.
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
