/*
 * Handles a GET that returns PlazoFijoNegocio.GetPlazoFijo's result for a person as a JSON object.
 * The business object is built per request from the ConfiguracionAmbiente entry named ServiceName
 * plus the shared logger, and is called with a token from ObtenerToken. Null results and
 * exceptions are answered with a PlazoFijo response holding an Evento and the logger's MessageId,
 * and each call logs Inicio and Fin entries.
 */
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Negocio.POM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Web.Http;
using Serilog.Events;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Core.Domain.Logueo;
using System.Web.UI.WebControls;

namespace Fenberel.Wrapper.API.Controllers.POM
{
    public class PlazoFijoController : ControllerGenerica
    {
        private Logueo _logueo;
        /// <summary>
        /// Both the log label and the configuration key matched against Nombre.
        /// </summary>
        private string ServiceName = "PlazoFijo";

        public PlazoFijoController() {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.POM);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [Route("api/ObtenerPlazoFijo")]
        [HttpGet]
        public object ObtenerPlazoFijo(string IdPersona) {
            // Replaces the bound argument with the inherited idPersona used for the host id and
            // the token.
            IdPersona = idPersona;
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Inicio " + ServiceName), LogEventLevel.Information, null);
            try {
                _loggerServices.IdHost = IdPersona;
                var plazoFijoNegocio = new PlazoFijoNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);
                var plazoFijo = plazoFijoNegocio.GetPlazoFijo(ObtenerToken(IdPersona, null));
                var resultado = plazoFijo == null ? null : JsonConvert.SerializeObject(plazoFijo);
                // Serializing then parsing yields a JObject; a result that does not serialize to a
                // JSON object makes Parse throw and the catch answers instead.
                return resultado == null ? (object)JObject.Parse(JsonConvert.SerializeObject(new Entidades.PlazoFijo.PlazoFijo(new Evento(TipoEventoEnum.InformativoNoHayResultados), new Guid(this._logueo.MessageId)))) : JObject.Parse(resultado.ToString());

            }
            catch (Exception ex) {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), LogEventLevel.Error, null);
                return JObject.Parse(JsonConvert.SerializeObject(new Entidades.PlazoFijo.PlazoFijo(new Evento(TipoEventoEnum.ErrorValidacionServicio), new Guid(this._logueo.MessageId))));
            }
            finally {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Fin " + ServiceName), LogEventLevel.Information, null);
            }
        }
    }
}
