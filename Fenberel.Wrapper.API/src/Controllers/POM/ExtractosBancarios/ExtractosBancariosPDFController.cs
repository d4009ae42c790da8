/*
 * Serves a GET endpoint that fetches a bank statement in PDF form, identified by Code and Folder,
 * and returns the service result as a JSON object. The action logs a start entry and builds
 * ExtractosBancariosNegocio from the configuration entry named by ServiceName. It calls
 * GetExtractosPDF with a token and both identifiers as received, and reparses the serialized
 * result into a JObject. A null result or an exception returns an ExtractosBancario error object
 * with the log MessageId, and the end entry is always logged.
 */
using System;
using Newtonsoft.Json;
using System.Web.Http;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Tenencias.ExtractosBancarios;
using Fenberel.Wrapper.Negocio.POM;
using Fenberel.Wrapper.Entidades.Log;
using Serilog.Events;

namespace Fenberel.Wrapper.API.Controllers.POM.ExtractosBancarios
{
    public class ExtractosBancariosPDFController : ControllerGenerica
    {
        private Logueo _logueo;

        private string ServiceName = "ObtenerExtractosBancariosPDF";

        public ExtractosBancariosPDFController() : base()
        {
            _logueo = (Logueo)_loggerServices.objLogueo;
            // Uses its own PDF origin, so these log entries can be told apart from those of the
            // statement list.
            _logueo.setOrigen(OrigenExterno.MS_AG_EstadoCuenta_PDF);
        }

        /// <summary>
        /// OBTENER LOS EXTRACTOS BANCARIOS EN PDF
        /// </summary>
        /// <remarks>
        /// OBTENER LOS EXTRACTOS BANCARIOS EN PDF
        /// </remarks>
        /// <response code="200">OK.</response>
        [Route("api/Tenencias/ObtenerExtractosBancariosPDF")]
        [HttpGet]
        public object ObtenerExtractosBancariosPDF(string IdPersona, string Code, string Folder)
        {
            // The IdPersona query value is replaced by the base class's idPersona before the token
            // is requested.
            IdPersona = this.idPersona;
            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            object ret;
            try
            {
                _loggerServices.IdHost = IdPersona;
                var cliente = new ExtractosBancariosNegocio(
                    ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName),
                    _loggerServices
                );

                var jsonBuro = JsonConvert.SerializeObject(cliente.GetExtractosPDF(this.ObtenerToken(IdPersona), Code, Folder));

                if (jsonBuro == null || jsonBuro == "null")
                    ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new ExtractosBancario(new Entidades.Evento(TipoEventoEnum.ERROR_PARAMETROS_INVALIDOS), new Guid(_logueo.MessageId))
                        ));
                else
                    ret = Newtonsoft.Json.Linq.JObject.Parse(jsonBuro.ToString());

            }
            catch (Exception exception)
            {
                // Any failure, including a non-object JSON result rejected by JObject.Parse, is
                // logged with its full exception text and answered with an execution-error event.
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: " + exception?.ToString(), TipoLog.Error), LogEventLevel.Error);
                ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new ExtractosBancario(new Entidades.Evento(TipoEventoEnum.ERROR_EJECUCION), new Guid(_logueo.MessageId))
                        ));

            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }

            return ret;
        }
    }
}
