/*
 * Serves a GET that returns a person's activities as a JSON object, produced by ActividadesNegocio
 * from the ConfiguracionAmbiente entry named ServiceName and the token ObtenerToken gives for that
 * person. A null result or any exception becomes an Actividades response holding an Evento and the
 * logger's MessageId, and start and end entries are logged on each call.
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
    public class ActividadesController : ControllerGenerica
    {
        private Logueo _logueo;
        /// <summary>
        /// Also the Nombre key looked up in ConfiguracionAmbiente, so changing it changes which
        /// configuration entry is used.
        /// </summary>
        private string ServiceName = "Actividades";

        public ActividadesController() {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.POM);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [Route("api/ObtenerActividades")]
        [HttpGet]
        public object ObtenerActividades(string IdPersona) {
            // The bound argument is replaced by the idPersona member inherited from
            // ControllerGenerica, which then drives the host id and the token.
            IdPersona = idPersona;
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Inicio " + ServiceName), LogEventLevel.Information, null);
            try {
                _loggerServices.IdHost = IdPersona;
                var activitiesNegocio = new ActividadesNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);
                var actividades = activitiesNegocio.GetActivities(ObtenerToken(IdPersona, null));
                var resultado = actividades == null ? null : JsonConvert.SerializeObject(actividades);
                // JObject.Parse throws if the serialized result is not a JSON object, which sends
                // the call to the catch; MessageId must be in a Guid format for new Guid to accept
                // it.
                return resultado == null ? (object)JObject.Parse(JsonConvert.SerializeObject(new Entidades.Actividades.Actividades(new Evento(TipoEventoEnum.InformativoNoHayResultados), new Guid(this._logueo.MessageId)))) : JObject.Parse(resultado.ToString());

            }
            catch (Exception ex) {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), LogEventLevel.Error, null);
                return JObject.Parse(JsonConvert.SerializeObject(new Entidades.Actividades.Actividades(new Evento(TipoEventoEnum.ErrorValidacionServicio), new Guid(this._logueo.MessageId))));
            }
            finally {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Fin " + ServiceName), LogEventLevel.Information, null);
            }
        }
    }
}
