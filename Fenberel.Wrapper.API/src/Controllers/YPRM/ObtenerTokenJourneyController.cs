/*
 * Web API endpoint that returns a journey token for a legajo as JSON. It reads the bus header
 * cached under the per-user session key. It passes that header and the legajo values to
 * ObtenerTokenJourney, configured by the ObtenerTokenJourneyPorLegajo environment entry. The XML
 * reply is converted to JSON, and any failure yields an object with a Message property.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.YPRM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog.Events;
using System;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.YPRM
{
    public class ObtenerTokenJourneyController : ControllerGenerica
    {
        Logueo _logueo;
        string ServiceName = "ObtenerTokenJourneyPorLegajo";

        public ObtenerTokenJourneyController()
        {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.ObtenerTokenJourney);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        /// <summary>
        /// *******ObtenerTokenJourney*********
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [Route("api/TokenPorLegajo")]
        public dynamic TokenPorLegajo(string idLegajo, string nroLegajo)
        {
            idLegajo = usuarioCRM.legajo;
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Inicio " + ServiceName), LogEventLevel.Information);
            dynamic json;
            try
            {
                EncabezadoBusRequest encabezado = new EncabezadoBusRequest();
                // Same key form as PrecargarHeader without infoCliente, e.g. Session_C_A1, so the
                // header cached there for this legajo is the entry read here.
                encabezado = Caching.Gestionar<EncabezadoBusRequest>(SessionId.Replace("{0}", usuarioCRM.legajo).Replace("_{1}", string.Empty), new object());
                ObtenerTokenJourney _ObtenerTokenJourney = new ObtenerTokenJourney(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);
                System.Xml.XmlDocument _result = _ObtenerTokenJourney.ObtenerTokenJourneyPorLegajo(encabezado, idLegajo, nroLegajo);

                // Json.NET turns an XmlDocument into a JSON object keyed by its root element. A
                // null result serializes to null, which JObject.Parse rejects, so it goes to the
                // catch.
                string dd = JsonConvert.SerializeObject(_result);
                json = JObject.Parse(dd);
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en " + ServiceName+". Excepción: " + ex, TipoLog.Error), LogEventLevel.Error);
                json = new JObject(new JProperty("Message", "Error en " + ServiceName));
            }
            finally
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Fin " + ServiceName), LogEventLevel.Information);
            }
            return json;
        }


    }
}
