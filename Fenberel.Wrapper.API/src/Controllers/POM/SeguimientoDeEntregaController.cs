/*
 * Answers a GET with SeguimientoDeEntregaNegocio.GetPendingRequesty's result for a person as a
 * JSON object. The business class gets the ConfiguracionAmbiente entry named ServiceName and the
 * shared logger, and is called with the token ObtenerToken returns. A null result gives a
 * SeguimientoDeEntrega holding InformativoNoHayResultados, an exception one holding
 * ErrorValidacionServicio, each with the logger's MessageId, and Inicio and Fin are logged around
 * the call.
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
    public class SeguimientoDeEntregaController : ControllerGenerica
    {
        private Logueo _logueo;
        /// <summary>
        /// The configuration key and log label is "ObtenerSeguimientoDeEntrega", not the route's
        /// "SeguimientoDeEntrega", so the configuration entry must carry this name.
        /// </summary>
        private string ServiceName = "ObtenerSeguimientoDeEntrega";

        public SeguimientoDeEntregaController() {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.POM);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [Route("api/SeguimientoDeEntrega")]
        [HttpGet]
        public object ObtenerSeguimientoDeEntrega(string IdPersona) {
            // The inherited idPersona replaces the bound argument for the rest of the action.
            IdPersona = idPersona;
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Inicio " + ServiceName), LogEventLevel.Information, null);
            try {
                // Stores the person id on the shared logger before that same logger is handed to
                // the business object.
                _loggerServices.IdHost = IdPersona;
                var seguimientoDeEntregaNegocio = new SeguimientoDeEntregaNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);
                var respuesta = seguimientoDeEntregaNegocio.GetPendingRequesty(ObtenerToken(IdPersona, null));
                var resultado = respuesta == null ? null : JsonConvert.SerializeObject(respuesta);
                // MessageId must be in a Guid format for the no-results response to be built.
                return resultado == null ? (object)JObject.Parse(JsonConvert.SerializeObject(new Entidades.SeguimientoDeEntrega.SeguimientoDeEntrega(new Evento(TipoEventoEnum.InformativoNoHayResultados), new Guid(this._logueo.MessageId)))) : JObject.Parse(resultado.ToString());
                
            }
            catch (Exception ex) {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), LogEventLevel.Error, null);
                return JObject.Parse(JsonConvert.SerializeObject(new Entidades.SeguimientoDeEntrega.SeguimientoDeEntrega(new Evento(TipoEventoEnum.ErrorValidacionServicio), new Guid(this._logueo.MessageId))));
            }
            finally {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Fin " + ServiceName), LogEventLevel.Information, null);
            }
        }
    }
}
