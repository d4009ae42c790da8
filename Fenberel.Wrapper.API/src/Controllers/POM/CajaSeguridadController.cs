/*
 * Returns the result of CajaSeguridadNegocio.GetSecurityCashbox as a JSON object through a GET,
 * setting up the business class with the ConfiguracionAmbiente entry whose Nombre is ServiceName
 * and calling it with the token ObtenerToken gives for the person. A null result yields a
 * CajaSeguridad holding an InformativoNoHayResultados event and an exception one holding
 * ErrorValidacionServicio, both tagged with the logger's MessageId.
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
    public class CajaSeguridadController : ControllerGenerica
    {
        private Logueo _logueo;
        private string ServiceName = "CajaSeguridad";

        /// <summary>
        /// Sets the POM origin on the base controller's shared log object before any of this
        /// controller's entries are written.
        /// </summary>
        public CajaSeguridadController() {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.POM);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [Route("api/ObtenerCajaSeguridad")]
        [HttpGet]
        public object ObtenerCajaSeguridad(string IdPersona) {
            // From here on the person id is the inherited idPersona, not the query value.
            IdPersona = idPersona;
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Inicio " + ServiceName), LogEventLevel.Information, null);
            try {
                _loggerServices.IdHost = IdPersona;
                var cajaSeguridadNegocio = new CajaSeguridadNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);
                var cajaSeguridad = cajaSeguridadNegocio.GetSecurityCashbox(ObtenerToken(IdPersona, null));
                var resultado = cajaSeguridad == null ? null : JsonConvert.SerializeObject(cajaSeguridad);
                return resultado == null ? (object)JObject.Parse(JsonConvert.SerializeObject(new Entidades.CajaSeguridad.CajaSeguridad(new Evento(TipoEventoEnum.InformativoNoHayResultados), new Guid(this._logueo.MessageId)))) : JObject.Parse(resultado.ToString());

            }
            catch (Exception ex) {
                // Concatenating ex calls its ToString, so the message and stack trace go into the
                // error entry while the caller gets only the event object.
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), LogEventLevel.Error, null);
                return JObject.Parse(JsonConvert.SerializeObject(new Entidades.CajaSeguridad.CajaSeguridad(new Evento(TipoEventoEnum.ErrorValidacionServicio), new Guid(this._logueo.MessageId))));
            }
            finally {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Fin " + ServiceName), LogEventLevel.Information, null);
            }
        }
    }
}
