/*
 * Serves a GET endpoint that returns the loan holdings summary for the current person as a JSON
 * object. The action replaces the query-string person id with idPersona and finds configuration
 * under "Tenencias Prestamos 1". It builds TenenciaPrestamosNegocio and calls
 * GetLoansSummaryHolding with a token for that person. It serializes the result and parses it into
 * a JObject. A null result or an exception yields a TenenciaPrestamo fallback that holds an event
 * type and the log message id.
 */
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Negocio.POM;
using Newtonsoft.Json;
using System;
using System.Web;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.POM.Prestamos
{
    public class PrestamosResumenController : ControllerGenerica
    {
        private Fenberel.Wrapper.Entidades.Log.Logueo _logueo;
        /// <summary>
        /// Shares TenenciaPrestamosNegocio with the installments controller but uses a different
        /// configuration entry.
        /// </summary>
        private string ServiceName = "Tenencias Prestamos 1";

        public PrestamosResumenController()
        {
            _loggerServices.objLogueo.setOrigen(OrigenExterno.Desplegable);
            _logueo = _loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/Tenencias/PrestamosResumen")]
        public object PrestamosResumen(string IdPersona)
        {
            // Overwrites the caller's IdPersona, so the token and IdHost always belong to the base
            // controller's person.
            IdPersona = idPersona;

            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            try
            {
                _loggerServices.IdHost = IdPersona;
                // A missing entry gives null, which is passed on to the business class without
                // being logged.
                var objConfig = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);
                var objConsultaTenenciaPrestamos = new TenenciaPrestamosNegocio(objConfig, _loggerServices);
                // Serializing a null summary gives "null", which the following check handles.
                var response = JsonConvert.SerializeObject(objConsultaTenenciaPrestamos.GetLoansSummaryHolding(ObtenerToken(IdPersona)));
                if (response == null || response == "null")
                {
                    return Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.Tenencias.Prestamos.TenenciaPrestamo(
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
                // The exception text goes into the error entry. The client receives only the Error
                // event and the message id.
                return (Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.Tenencias.Prestamos.TenenciaPrestamo(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.Error), new Guid(_loggerServices.objLogueo.MessageId)))));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
            }
        }
    }
}
