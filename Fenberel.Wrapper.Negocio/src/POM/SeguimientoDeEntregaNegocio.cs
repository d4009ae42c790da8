/*
 * Calls the configured service URL with only a token, no body, and builds a SeguimientoDeEntrega
 * from the JSON reply. The single method logs the URL, the start and end of the call and the raw
 * response through the shared DataLogInterno, then re-serializes the reply and hands that text to
 * the entity constructor. Errors are logged and rethrown wrapped, and the finally block copies the
 * log's MessageId into the result's Meta. No request headers are assigned here, unlike the SMS
 * token class.
 */
namespace Fenberel.Wrapper.Negocio.POM
{
    using System;
    using Fenberel.Core.Domain;
    using Fenberel.Core.Domain.Logueo;
    using Fenberel.Wrapper.Entidades.Log;
    using Fenberel.Wrapper.Entidades.SeguimientoDeEntrega;
    using Newtonsoft.Json;
    using Serilog.Events;
    using Fenberel.Services;
    using Microsoft.Xrm.Sdk;

    /// <inheritdoc />
    public class SeguimientoDeEntregaNegocio : POMBaseRepository
    {  
        /// <summary>
        /// Set only by the two-argument constructor; GetPendingRequesty dereferences it on its
        /// first line.
        /// </summary>
        private DataLogInterno DataLogInterno;

        /// <inheritdoc />
        public SeguimientoDeEntregaNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        /// <inheritdoc />
        public SeguimientoDeEntregaNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;  
        }

        /// <summary>
        /// Método que ejecuta la lógica de negocio que invoca el servicio
        /// y recupera el resultado.
        /// </summary>     
        /// <returns>
        /// Objeto SeguimientoDeEntrega.
        /// </returns>
        public SeguimientoDeEntrega GetPendingRequesty(string token)
        {
            var objLogueo = (Logueo)(object)this.DataLogInterno.objLogueo;
            var objRetorno = new SeguimientoDeEntrega(); 
            var url = Ambiente.URL;

            this.DataLogInterno.SetDataLog(objLogueo.Get(url, TipoLog.INI));

            try
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a ejecutar la invocación al servicio")); 
                // Body-less base call; the token is the only per-request input, since the URL is
                // taken from configuration unchanged.
                var respuesta = base.Ejecutar(url, token);
                this.DataLogInterno.SetDataLog(objLogueo.Get("Finalicé la invocación al servicio")); 

                this.DataLogInterno.SetDataLog(objLogueo.Get(respuesta, TipoLog.RS)); 
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a deserializar el response")); 

                // Untyped deserialization followed by ToString re-emits the reply as JSON text
                // before the entity parses it.
                var respuestaJson = JsonConvert.DeserializeObject(respuesta);
                objRetorno = new SeguimientoDeEntrega(respuestaJson.ToString());
                   
            }
            catch (Exception ex)
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get($"Error en {nameof(SeguimientoDeEntregaNegocio)}", TipoLog.ERR), LogEventLevel.Error, ex);
                // Rethrown as a plain Exception carrying the original as InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                objRetorno.Meta.messageId = objLogueo.MessageId;
                this.DataLogInterno.SetDataLog(objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.INI));
            }

            return objRetorno;
        }
    }
}
