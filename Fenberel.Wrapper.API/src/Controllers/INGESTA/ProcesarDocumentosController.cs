/*
 * Accepts a document in the request body and inserts it for ingestion through
 * SubirDocumentosNegocio, using the "DocumentosIngesta" environment configuration. Start, error
 * and end entries go through the shared logger, tagged with the CRM origin. Both outcomes answer
 * with a DocumentoIngestaResponse, built from null on success and from the caught exception on
 * failure.
 */
using System;
using Fenberel.Wrapper.Entidades;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.INGESTA;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Web.Http;
using Fenberel.Wrapper.Entidades.Ingesta;
using Serilog.Events;

namespace Fenberel.Wrapper.API.Controllers.INGESTA
{
    public class ProcesarDocumentosController : ControllerGenerica
    {

        private Logueo _logueo;

        private String ServiceName = "SubirDocumentoIngesta";

        public ProcesarDocumentosController()
        {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.CRM);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }
        [HttpPost]
        [Route("api/SubirDocumentoIngesta")]
        public object SubirDocumentoIngesta([FromBody] DocumentoIngesta request)
        {
            // IdHost in the body is replaced by idPersona and later copied to the logger, so log
            // entries written inside the try carry the person's id.
            request.IdHost = idPersona;
            //Log Inicio
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Inicio {ServiceName}"));
            try
            {
                _loggerServices.IdHost = request.IdHost;

                SubirDocumentosNegocio _subirDocumentosNegocio = 
                    new SubirDocumentosNegocio(
                        _loggerServices, 
                        request, 
                        ConfiguracionAmbiente.Find(configuracion 
                        => configuracion.Nombre == "DocumentosIngesta"));

                // If the insertion throws, no success response is built and the catch returns the
                // error response instead.
                _subirDocumentosNegocio.InsertarDocumentoEnIngesta();

                // Returning from inside the try still runs the finally block, so the end entry is
                // logged after either response.
                return Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(new DocumentoIngestaResponse(null)));
            }
            catch (Exception e)
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Error en {ServiceName}. Excepción: {e?.ToString()}", TipoLog.errorInterno), LogEventLevel.Error);
                return Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(new DocumentoIngestaResponse(e)));
            }
            finally
            {
                //Log Fin
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Fin {ServiceName}"));
            }

        }
    }
}
