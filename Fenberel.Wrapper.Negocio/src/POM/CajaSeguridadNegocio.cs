/*
 * Retrieves security-box data for the caller's token from the configured URL and returns it as a
 * CajaSeguridad entity with the internal log's message id in Meta. GetSecurityCashbox logs, calls
 * the inherited Ejecutar with the URL and token, re-parses the JSON reply and passes its text to
 * the entity's constructor. Every log call dereferences DataLogInterno without a check, so
 * instances rely on the two-argument constructor.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.CajaSeguridad; using Newtonsoft.Json;
using Fenberel.Services;
using System;

namespace Fenberel.Wrapper.Negocio.POM
{
    public class CajaSeguridadNegocio: POMBaseRepository
    {
        #region Propiedades
        /// <summary>
        /// Null after the one-argument constructor, yet read unconditionally by GetSecurityCashbox.
        /// </summary>
        private DataLogInterno DataLogInterno;
        #endregion Propiedades
        #region Constructores
       
            /// <summary>
            /// Constructor de la clase
            /// </summary>
            /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
            public CajaSeguridadNegocio(ConfiguracionAmbiente configuracion)
            {
                this.Ambiente = configuracion;
            }

            /// <summary>
            /// Constructor de la clase para loguear
            /// </summary>
            /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
            /// <param name="_DataLogInterno">Data Log para el log interno del servicio</param>
            public CajaSeguridadNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
            {
                this.Ambiente = configuracion;
                this.DataLogInterno = _DataLogInterno;
            }

            #endregion
            #region Métodos
            public Entidades.CajaSeguridad.CajaSeguridad GetSecurityCashbox(string token)
            {
                Entidades.CajaSeguridad.CajaSeguridad response = new Entidades.CajaSeguridad.CajaSeguridad();
                string URLServer = this.Ambiente.URL;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(URLServer, TipoLog.Request));
                try
                {
                    DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), Serilog.Events.LogEventLevel.Information);
                    // Two-argument overload: URL plus token, with no request body built here.
                    string str = this.Ejecutar(URLServer, token);
                    DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), Serilog.Events.LogEventLevel.Information);
                    DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(str, TipoLog.ResponseMensaje), Serilog.Events.LogEventLevel.Information);
                    DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), Serilog.Events.LogEventLevel.Information);
                    // The reply goes through a generic JSON parse, and its ToString() text feeds
                    // the entity constructor; invalid JSON throws into the catch.
                    object response_obj = JsonConvert.DeserializeObject(str);
                    response = new Entidades.CajaSeguridad.CajaSeguridad(response_obj.ToString());
                }
                catch (Exception ex)
                {
                    DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(String.Format("Error en {0}", typeof(CajaSeguridadNegocio).Name), TipoLog.ErrorGenerico), Serilog.Events.LogEventLevel.Error, ex);
                    // The rethrow turns the exception into a plain Exception, keeping the original
                    // as InnerException.
                    throw new Exception(ex.Message, ex);
                }
                finally
                {
                    // On failure this writes to the default entity created at the start, which is
                    // then dropped as the exception propagates.
                    response.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                    DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request));
                }
                return response;
            }
            #endregion
        }
}
