/*
 * Sends a caller-supplied body and a token to the configured service URL and turns the JSON reply
 * into an SMSToken or an SMSTokenValidator, depending on which method is called. Both public
 * methods run the same sequence: log the URL and body, assign the request headers, call the base
 * request that carries a body, log the raw reply, then rebuild the result from re-serialized JSON.
 * Every step writes through the shared DataLogInterno, and the finally block copies the log's
 * MessageId into the result's Meta. Only the two-argument constructor sets the logger, which both
 * methods read first.
 */
namespace Fenberel.Wrapper.Negocio.POM
{
    using System;
    using System.Collections.Generic;
    using Fenberel.Core.Domain;
    using Fenberel.Core.Domain.Logueo;
    using Fenberel.Wrapper.Entidades.Log;
    using Fenberel.Wrapper.Entidades.SMSToken;
    using Newtonsoft.Json;
    using Serilog.Events;
    using Fenberel.Services;
    using Microsoft.Xrm.Sdk;

    /// <inheritdoc />
    public class SMSTokenNegocio : POMBaseRepository
    {  
        /// <summary>
        /// Read at the start of both methods; left null by the one-argument constructor, so
        /// instances that will call either method must be built with the two-argument one.
        /// </summary>
        private DataLogInterno DataLogInterno;

        /// <inheritdoc />
        public SMSTokenNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        /// <inheritdoc />
        public SMSTokenNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;  
        }

        /// <summary>
        /// Método que ejecuta la lógica de negocio que invoca el servicio
        /// y recupera el resultado.
        /// </summary>     
        /// <returns>
        /// Objeto SMSToken.
        /// </returns>
        public SMSToken GetSMSToken(string token, string body)
        {
            // Casting through object lets this compile whatever the declared type of objLogueo is;
            // if the runtime object is not a Logueo this throws InvalidCastException before the
            // try, so no error entry is logged.
            var objLogueo = (Logueo)(object)this.DataLogInterno.objLogueo;
            var objRetorno = new SMSToken(); 
            var url = Ambiente.URL;

            // INI entry records the resolved URL, and the BODY entry below records the request
            // payload before anything is sent.
            this.DataLogInterno.SetDataLog(objLogueo.Get(url, TipoLog.INI));

            this.DataLogInterno.SetDataLog(objLogueo.Get(body, TipoLog.BODY));

            try
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a ejecutar la invocación al servicio")); 

                // Both methods set these headers before calling.
                this._headers = ObtenerHeadersParaRequest();

                // Uses the base overload that takes a body, unlike the other classes here, which
                // call Ejecutar with only the URL and the token.
                var respuesta = base.EjecutarSolicitud(url, body, token);
                this.DataLogInterno.SetDataLog(objLogueo.Get("Finalicé la invocación al servicio")); 

                this.DataLogInterno.SetDataLog(objLogueo.Get(respuesta, TipoLog.RS)); 
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a deserializar el response")); 
                
                // Untyped deserialization yields a Json.NET token whose ToString re-emits JSON
                // text, so the SMSToken constructor receives re-serialized JSON rather than the
                // raw reply string.
                var respuestaJson = JsonConvert.DeserializeObject(respuesta);
                objRetorno = new SMSToken(respuestaJson.ToString());
                   
            }
            catch (Exception ex)
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get($"Error en {nameof(SMSTokenNegocio)}", TipoLog.ERR), LogEventLevel.Error, ex);
                // Rewraps the failure as a plain Exception with the same message and the original
                // as InnerException; callers that need the specific type must look at the inner
                // exception.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure alike; on failure it stamps whichever result
                // object exists at that point, which is never returned because the exception keeps
                // propagating.
                objRetorno.Meta.messageId = objLogueo.MessageId;
                this.DataLogInterno.SetDataLog(objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.INI));
            }

            return objRetorno;
        }

        /// <summary>
        /// Método que ejecuta la lógica de negocio que invoca el servicio
        /// y recupera el resultado.
        /// </summary>     
        /// <returns>
        /// Objeto SMSTokenValidator.
        /// </returns>
        public SMSTokenValidator ValidarSMSToken(string token, string body)
        {
            // Same cast as in GetSMSToken; a failure here also occurs outside the try and is not
            // logged.
            var objLogueo = (Logueo)(object)this.DataLogInterno.objLogueo;
            var objRetorno = new SMSTokenValidator(); 
            var url = Ambiente.URL;

            this.DataLogInterno.SetDataLog(objLogueo.Get(url, TipoLog.INI));

            this.DataLogInterno.SetDataLog(objLogueo.Get(body, TipoLog.BODY));

            try
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a ejecutar la invocación al servicio")); 
                // Headers are set here as in GetSMSToken.
                this._headers = ObtenerHeadersParaRequest();

                var respuesta = base.EjecutarSolicitud(url, body, token);
                this.DataLogInterno.SetDataLog(objLogueo.Get("Finalicé la invocación al servicio")); 

                this.DataLogInterno.SetDataLog(objLogueo.Get(respuesta, TipoLog.RS)); 
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a deserializar el response")); 
                
                var respuestaJson = JsonConvert.DeserializeObject(respuesta);
                // Same re-serialization step as GetSMSToken, here feeding SMSTokenValidator's
                // string constructor.
                objRetorno = new SMSTokenValidator(respuestaJson.ToString());
                   
            }
            catch (Exception ex)
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get($"Error en {nameof(SMSTokenNegocio)}", TipoLog.ERR), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                objRetorno.Meta.messageId = objLogueo.MessageId;
                this.DataLogInterno.SetDataLog(objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.INI));
            }

            return objRetorno;
        }

         /// <summary>
         /// Returns a new dictionary on each call with two fixed entries; neither value depends on
         /// the caller, the token or the configuration.
         /// </summary>
         private Dictionary<string, string> ObtenerHeadersParaRequest()
        {
            var parametros = new Dictionary<string, string>();
            parametros.Add("ip_address", "127.0.0.1");
            parametros.Add("channel_operation_id", "sucursal");
           
            return parametros;
        }  
    }
}
