/*
 * Exposes a GET returning a person's ResultadoNeto for a given year and month as a JSON object,
 * with the log origin set to APP. Unlike the token-based controllers, the person id, Anio and Mes
 * go straight to ResultadoNetoNegocio, configured from the ConfiguracionAmbiente entry named
 * ServiceName. A null result or an exception yields a ResultadoNetoResponse holding only an
 * Evento, with no MessageId.
 */
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.WSH.ResultadoNeto;
using Fenberel.Wrapper.Negocio.WSH.ResultadoNeto;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Web.Http;
using Context = Serilog.Log;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.Enums;
using Serilog.Events;

namespace Fenberel.Wrapper.API.Controllers.WSH
{
    public class ResultadoNetoController : ControllerGenerica
    {
        private Logueo _logueo;
        /// <summary>
        /// Config key and log label; it differs from the route's ObtenerResultadoNeto.
        /// </summary>
        private string ServiceName = "IndicadorResultadoNeto";

        public ResultadoNetoController() {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.APP);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [Route("api/WSH/ObtenerResultadoNeto")]
        [HttpGet]
        public object ObtenerResultadoNeto(string IdPersona, string Anio, string Mes) {
            // The inherited idPersona replaces the bound argument and is what reaches the business
            // call.
            IdPersona = idPersona;
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Inicio " + ServiceName), LogEventLevel.Information, null);
            try {
                _loggerServices.IdHost = IdPersona;
                var resultadoNegocio = new ResultadoNetoNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);

                // Anio and Mes are passed on as received strings; nothing here parses or checks
                // them.
                var respuestaNegocio = resultadoNegocio.ObtenerResultadoNeto(IdPersona, Anio, Mes);
                var resultado = respuestaNegocio == null ? null : JsonConvert.SerializeObject(respuestaNegocio);
                // JObject.Parse throws when the result does not serialize to a JSON object, and
                // the catch then returns the error response.
                return resultado == null ? (object)JObject.Parse(JsonConvert.SerializeObject(new ResultadoNetoResponse(new Evento(TipoEventoEnum.InformativoNoHayResultados)))) : JObject.Parse(resultado.ToString());

            }
            catch (Exception ex) {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), LogEventLevel.Error, null);
                return JObject.Parse(JsonConvert.SerializeObject(new ResultadoNetoResponse(new Evento(TipoEventoEnum.ErrorValidacionServicio))));
            }
            finally {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Fin " + ServiceName), LogEventLevel.Information, null);
            }
        }
    }
}
