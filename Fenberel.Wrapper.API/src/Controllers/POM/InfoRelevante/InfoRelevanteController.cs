/*
 * Serves a GET endpoint that returns a summary of relevant investment information as a JSON
 * object. The action logs a start entry and finds its environment configuration by ServiceName. It
 * then hands that configuration and the shared logger to InfoRelevanteNegocio and serializes the
 * GetInvestmentsSummary result, then parses it again. A null result or any exception becomes an
 * InfoRelevante object that carries an event type and the log message id, and the finally block
 * logs an end entry.
 */
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Negocio.POM;
using Newtonsoft.Json;
using System;
using System.Web;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.POM.InfoRelevante
{
    public class InfoRelevanteController : ControllerGenerica
    {
        private Fenberel.Wrapper.Entidades.Log.Logueo _logueo;
        /// <summary>
        /// Used both as text in log entries and as the Nombre key that selects the configuration
        /// entry.
        /// </summary>
        private String ServiceName = "InfoRelevante";

        public InfoRelevanteController()
        {
            // Sets the log origin before any action runs, so every entry this controller writes
            // carries it.
            _loggerServices.objLogueo.setOrigen(OrigenExterno.Desplegable);
            _logueo = _loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/InfoRelevanteResumen")]
        public object InfoRelevanteResumen()
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            try
            {
                // Find returns null when no entry's Nombre matches; that case is logged as an
                // error, but execution goes on with the null configuration.
                var objConfig = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                if (objConfig == null)
                {
                    _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("No se pudo obtener configuración ambiente", TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                }

                var InformacionRelevanteNegocio = new InfoRelevanteNegocio(objConfig, _loggerServices);

                // Serializing a null result gives the text "null", which is why the check below
                // compares against that string as well as against null.
                var response = JsonConvert.SerializeObject(InformacionRelevanteNegocio.GetInvestmentsSummary());
                if (response == null || response == "null")
                {
                    // MessageId must be a GUID-formatted string, or the Guid constructor throws.
                    return Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.InfoRelevante.Genericas.InfoRelevante(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.NoResponde), new Guid(_loggerServices.objLogueo.MessageId))));
                }
                else
                {
                    return Newtonsoft.Json.Linq.JObject.Parse(response.ToString());
                }

            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + ex?.ToString(), TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                return (Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.InfoRelevante.Genericas.InfoRelevante(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.Error), new Guid(_loggerServices.objLogueo.MessageId)))));
            }
            finally
            {
                // The finally block runs after the return value is built, so the end entry follows
                // both success and error responses.
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
            }
        }
    }
}
