/*
 * Retrieves an investments summary for the caller's token and returns it as a Cotizaciones entity,
 * stamped with the internal log's message id. GetInvestmentsSummary follows the same steps as the
 * other POM classes: log the URL, call the inherited Ejecutar with URL and token, re-parse the
 * JSON reply and build the entity from its text. DataLogInterno is used with no null checks, so
 * the two-argument constructor is needed before calling it.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.Cotizaciones; using Newtonsoft.Json;
using Fenberel.Services;
using System;


namespace Fenberel.Wrapper.Negocio.POM
{
    public class CotizacionesNegocio:POMBaseRepository
    {
        #region Propiedades
        /// <summary>
        /// Only the two-argument constructor assigns it; GetInvestmentsSummary dereferences it at
        /// every step.
        /// </summary>
        private DataLogInterno DataLogInterno;
        #endregion Propiedades
        #region Constructores
        
            /// <summary>
            /// Constructor de la clase
            /// </summary>
            /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
            public CotizacionesNegocio(ConfiguracionAmbiente configuracion)
            {
                this.Ambiente = configuracion;
            }

            /// <summary>
            /// Constructor de la clase para loguear
            /// </summary>
            /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
            /// <param name="_DataLogInterno">Data Log para el log interno del servicio</param>
            public CotizacionesNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
            {
                this.Ambiente = configuracion;
                this.DataLogInterno = _DataLogInterno;
            }

            #endregion
            #region Métodos
            public Cotizaciones GetInvestmentsSummary(string token)
            {
           
            Cotizaciones response = new Cotizaciones();
            string URLServer = this.Ambiente.URL;
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(URLServer, TipoLog.Request));
            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), Serilog.Events.LogEventLevel.Information);
                string str = this.Ejecutar(URLServer, token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), Serilog.Events.LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(str, TipoLog.ResponseMensaje), Serilog.Events.LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), Serilog.Events.LogEventLevel.Information);
                // Invalid JSON throws here; the catch logs it under this class's name and rethrows
                // it as a plain Exception with the original inside.
                object response_obj = JsonConvert.DeserializeObject(str);
                response = new Cotizaciones(response_obj.ToString());
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(String.Format("Error en {0}", typeof(CotizacionesNegocio).Name), TipoLog.ErrorGenerico), Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Copies the log's MessageId into the returned Meta, so the response carries the
                // same id as the internal log entries.
                response.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                // Logged on success and failure alike, since it sits in finally.
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request));
            }
            return response;
            }

            #endregion
        }
}
