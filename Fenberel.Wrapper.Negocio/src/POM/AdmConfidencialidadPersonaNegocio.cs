/*
 * Builds a JSON request about one person from the caller's ids and client IP, sends it through the
 * inherited Ejecutar and maps the reply into an AdmConfidencialidadPersonaResponse.
 * GetAdmConfidencialidadPersona first calls CrearRequest to serialize the request, then runs the
 * call, re-parses the returned JSON and passes it to the response constructor. Both methods use
 * DataLogInterno directly, without null checks, so the two-argument constructor is the one that
 * leaves an instance ready for these calls.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.AdmConfidencialidadPersona; using Newtonsoft.Json;
using Fenberel.Services;
using System;


namespace Fenberel.Wrapper.Negocio.POM
{
    public class  AdmConfidencialidadPersonaNegocio:POMBaseRepository
    {
        #region Propiedades
        /// <summary>
        /// Set only by the two-argument constructor and dereferenced by every log call in both
        /// methods.
        /// </summary>
        private DataLogInterno DataLogInterno;
        #endregion Propiedades
        #region Constructores
       
        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
        public AdmConfidencialidadPersonaNegocio(ConfiguracionAmbiente configuracion)
        {
            this.Ambiente = configuracion;
        }

        /// <summary>
        /// Constructor de la clase para loguear
        /// </summary>
        /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
        /// <param name="_DataLogInterno">Data Log para el log interno del servicio</param>
        public AdmConfidencialidadPersonaNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
        }

        #endregion

        #region Métodos
        public AdmConfidencialidadPersonaResponse GetAdmConfidencialidadPersona(int idHost, int legajo, string ipCliente, string tiOrigin, int idOrigin)
        {
           
            AdmConfidencialidadPersonaResponse response = new AdmConfidencialidadPersonaResponse();
            // URLServer only goes into the log here; Ejecutar is given just the request JSON.
            string URLServer = this.Ambiente.URL;
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(URLServer, TipoLog.Request));
            try
            {
                
                // Armar el request para la invocación al backend del servicio
                string request = CrearRequest(idHost, legajo, ipCliente, tiOrigin, idOrigin);

                // Invocar el backend del servicio
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), Serilog.Events.LogEventLevel.Information);
                string str = this.Ejecutar(request);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), Serilog.Events.LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(str, TipoLog.ResponseMensaje), Serilog.Events.LogEventLevel.Information);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), Serilog.Events.LogEventLevel.Information);

                // Re-parsing through a generic JSON object hands the response constructor the
                // ToString() form of the reply; invalid JSON throws here and goes to the catch.
                object response_obj = JsonConvert.DeserializeObject(str);
                
                // Mapeo - Enviar como parámetro el resultado de la invocación al backend del servicio

                response = new AdmConfidencialidadPersonaResponse(response_obj.ToString());

            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(String.Format("Error en {0}", typeof(AdmConfidencialidadPersonaNegocio).Name), TipoLog.ErrorGenerico), Serilog.Events.LogEventLevel.Error, ex);
                // Callers receive a plain Exception with the same message; the original exception
                // and its type are reachable only through InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // If the call failed, this stamps the initial empty response, which is discarded
                // as the rethrown exception propagates.
                response.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request));
            }
            return response;
        }

        private string CrearRequest(Int32 idHost, Int32 legajo, string ipCliente, string tiOrigin, Int32 idOrigin)
        {
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Inicio de creación de request."), Serilog.Events.LogEventLevel.Information);
            string s_json = string.Empty;
                       
            AdmConfidencialidadPersonaRequest objAdmConfidencialidadPersonaRequest = new AdmConfidencialidadPersonaRequest();

            // These assignments rely on AdmConfidencialidadPersonaRequest's constructor having
            // created nv_header and body.
            objAdmConfidencialidadPersonaRequest.nv_header.client_ip = ipCliente;
            // The same legajo fills both operator_legacy and supervisor_legacy, and idHost becomes
            // person_id below.
            objAdmConfidencialidadPersonaRequest.body.operator_legacy = legajo;
            objAdmConfidencialidadPersonaRequest.body.supervisor_legacy = legajo;
            objAdmConfidencialidadPersonaRequest.body.origin_id = idOrigin;
            objAdmConfidencialidadPersonaRequest.body.origin_ti = tiOrigin;
            objAdmConfidencialidadPersonaRequest.body.person_id = idHost;

            // The serialized JSON is logged as the request message before it is returned to be
            // sent.
            s_json = JsonConvert.SerializeObject(objAdmConfidencialidadPersonaRequest);
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(s_json, TipoLog.RequestMensaje), Serilog.Events.LogEventLevel.Information);

            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin de creación de request."), Serilog.Events.LogEventLevel.Information);
            return s_json;
        }

        #endregion
    }
}
