/*
 * Exposes a GET that fetches a person's investment summary through CotizacionesNegocio and returns
 * it as a JSON object. The business class is set up from the ConfiguracionAmbiente entry named
 * ServiceName and called with a token from ObtenerToken. When the summary is null or the call
 * throws, a Cotizaciones object is returned instead, holding the matching Evento and the logger's
 * MessageId as a Guid.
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
    public class CotizacionesController : ControllerGenerica
    {
        private Logueo _logueo;
        private string ServiceName = "Cotizaciones";

        public CotizacionesController() {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.POM);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [Route("api/ObtenerCotizaciones")]
        [HttpGet]
        public object ObtenerCotizaciones(string IdPersona) {
            // Overwrites the bound IdPersona with the inherited idPersona; the query value plays
            // no further part.
            IdPersona = idPersona;
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Inicio " + ServiceName), LogEventLevel.Information, null);
            try {
                _loggerServices.IdHost = IdPersona;
                var cotizacionesNegocio = new CotizacionesNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);
                var resumen = cotizacionesNegocio.GetInvestmentsSummary(ObtenerToken(IdPersona, null));
                // Only null counts as no results; any other value is serialized and returned.
                var resultado = resumen == null ? null : JsonConvert.SerializeObject(resumen);
                return resultado == null ? (object)JObject.Parse(JsonConvert.SerializeObject(new Entidades.Cotizaciones.Cotizaciones(new Evento(TipoEventoEnum.InformativoNoHayResultados), new Guid(this._logueo.MessageId)))) : JObject.Parse(resultado.ToString());

            }
            catch (Exception ex) {
                // The failure is recorded as TipoLog.Error and at Serilog Error level.
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), LogEventLevel.Error, null);
                return JObject.Parse(JsonConvert.SerializeObject(new Entidades.Cotizaciones.Cotizaciones(new Evento(TipoEventoEnum.ErrorValidacionServicio), new Guid(this._logueo.MessageId))));
            }
            finally {
                // Written after the return value is built, on success and error alike.
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Fin " + ServiceName), LogEventLevel.Information, null);
            }
        }
    }
}
