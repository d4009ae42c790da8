/*
 * Serves a GET endpoint that returns the installments of one loan for the current person as a JSON
 * object. The action takes the person id from the base controller and finds configuration under
 * "Tenencias Prestamos 2". It builds TenenciaPrestamosNegocio and calls GetLoansInstallments with
 * a token and the loan number. It serializes the result and parses it into a JObject. A null
 * result or an exception yields a MovimientosPrestamos fallback with an event type and the log
 * message id, and the finally block logs an end entry.
 */
using System;
using System.Web;
using System.Web.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Negocio.POM;

namespace Fenberel.Wrapper.API.Controllers.POM.Prestamos
{
    public class PrestamosMovimientosController : ControllerGenerica
    {
        private Fenberel.Wrapper.Entidades.Log.Logueo _logueo;
        /// <summary>
        /// Used as the configuration key and as the log label.
        /// </summary>
        private string ServiceName = "Tenencias Prestamos 2";

        public PrestamosMovimientosController()
        {
            _loggerServices.objLogueo.setOrigen(OrigenExterno.Desplegable);
            _logueo = _loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/Tenencias/PrestamosMovimientos")]
        public object PrestamosMovimientos(string IdPersona, string NroPrestamo)
        {
            // The IdPersona query parameter is replaced with the base controller's idPersona, so
            // the value the client sent is never used.
            IdPersona = idPersona;

            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            try
            {
                _loggerServices.IdHost = IdPersona;
                // Unlike the other controllers, this one does not log a null configuration. A
                // missing entry is passed straight to the business class.
                var objConfig = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);
                var objConsultaTenenciaPrestamos = new TenenciaPrestamosNegocio(objConfig, _loggerServices);
                // NroPrestamo is forwarded as received. Serializing a null result gives "null",
                // which the next check handles.
                var response = JsonConvert.SerializeObject(objConsultaTenenciaPrestamos.GetLoansInstallments(ObtenerToken(IdPersona), NroPrestamo));
                if (response == null || response == "null")
                {
                    // new Guid requires MessageId to be in GUID format.
                    return Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.Tenencias.MovimientosPrestamos.MovimientosPrestamos(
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
                return (Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.Tenencias.MovimientosPrestamos.MovimientosPrestamos(
                             new Fenberel.Wrapper.Entidades.Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.Error), new Guid(_loggerServices.objLogueo.MessageId)))));
            }
            finally
            {
                // The finally block runs after the return value is built, so the end entry is
                // logged on both success and error.
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
            }
        }
    }
}
