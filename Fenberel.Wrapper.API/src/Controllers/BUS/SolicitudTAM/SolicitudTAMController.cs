/*
 * Serves a POST that creates a TAM request from the JSON body. The body is passed with the header
 * and the settings to the business class. Its XML reply is serialized with Json.NET and reparsed
 * as a JObject, and exceptions are logged and turned into a Message-only object.
 */
using Fenberel.Wrapper.Negocio.BUS;
using System;
using System.Web.Http;
using System.Net.Http;
using System.Web.Http.Description;
using Newtonsoft.Json;
using Fenberel.Wrapper.Negocio;
using Newtonsoft.Json.Linq;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades.BUS.TAM;
using Fenberel.Wrapper.Negocio.BUS.TAM;
using System.Xml;

namespace Fenberel.Wrapper.API.Controllers.BUS.SolicitudTAM
{
    public class SolicitudTAMController : ControllerGenerica
    {
        Logueo _logueo;

        /// <summary>
        /// The settings entry must be named exactly this, space included.
        /// </summary>
        private string ServiceName = "Solicitud TAM";

        public SolicitudTAMController()
        {
            //agregado para logs
            _logueo = new Logueo(Guid.NewGuid(), OrigenExterno.WebSite);
            _loggerServices.objLogueo = _logueo;
        }


        [HttpPost]
        [Route("api/SolicitudTAM")]
        public Object GenerarSolcitudTAM([FromBody] SolicitudesTAM solicitud)
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            Object rta;
            try
            {
                _loggerServices.IdHost = idPersona;
                PrecargarHeader(idPersona, false);
                var _configuracion = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                CrearSolicitudTAM business = new CrearSolicitudTAM(_configuracion, _loggerServices);
                // The whole settings list is passed as well as the single entry found above.
                XmlDocument response = business.GenerarSolicitudTAM(_header, ConfiguracionAmbiente, solicitud);
                string json = JsonConvert.SerializeObject(response); ;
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
