/*
 * Exposes a GET endpoint that returns a person's flags as JSON, with start and end log entries
 * tagged with the BGP origin. The flags come from PersonaFlagsNegocio and are serialized, then
 * reparsed into a JObject. Any exception is logged and replaced by a message object.
 */
using Fenberel.Core;
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Negocio.CRM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog.Events;
using System;
using System.Data.SqlClient;
using System.Web.Http;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Log;
using System.Web;

namespace Fenberel.Wrapper.API.Controllers.CRM
{
    public class PersonaFlagsController : ControllerGenerica
    {

        private Logueo _logueo;

        private String ServiceName = "ObtenerFlags";

        public PersonaFlagsController()
        {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.BGP);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }



        [HttpGet]
        [Route("api/CRM/ObtenerFlags")]
        public object ObtenerFlags(string idhost)
        {
            // The idhost query value is replaced by idPersona from ControllerGenerica, so the
            // identifier the caller sends has no effect on the lookup.
            idhost = idPersona;
            object retorno = null;
            ServiceName = "ObtenerFlags";
            //Log Inicio
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Inicio {ServiceName}"));

            try
            {
                PersonaFlagsNegocio personaFlagsNegocio = new PersonaFlagsNegocio();
                // Serializing and then parsing into a JObject means a result that does not
                // serialize to a JSON object makes Parse throw, which sends control to the catch
                // block.
                string json = JsonConvert.SerializeObject(personaFlagsNegocio.getFlagsPersona(idhost));
                retorno = Newtonsoft.Json.Linq.JObject.Parse(json);
            }
            catch (Exception e)
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Error en {ServiceName}. Excepción: {e?.ToString()}", TipoLog.errorInterno), LogEventLevel.Error);
                // On failure a generic error object is returned instead of a typed error event.
                retorno = new JObject { ["Message"] = $"Error en {ServiceName}" };
            }
            finally
            {
                //Log Fin
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Fin {ServiceName}"));
            }

            return retorno;
        }

    }
}
