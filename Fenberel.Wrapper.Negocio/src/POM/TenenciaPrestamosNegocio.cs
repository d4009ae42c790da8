/*
 * Reads loan holdings from two configured endpoints: a loans summary and the installments of one
 * loan. Both methods follow the path used by the account holdings class: fill the URL, call the
 * body-less base request with the token, log each stage through the shared DataLogInterno, and
 * build the entity from the re-serialized JSON reply. Errors are logged with this class's name and
 * rethrown wrapped, and the finally block copies the log's MessageId into the result's Meta.
 * Neither method assigns headers or performs CRM lookups.
 */
namespace Fenberel.Wrapper.Negocio.POM
{
    using System;
    using Fenberel.Core.Domain;
    using Fenberel.Core.Domain.Logueo;
    using Fenberel.Wrapper.Entidades.Log;
    using Fenberel.Wrapper.Entidades.Tenencias.Prestamos;
    using Fenberel.Wrapper.Entidades.Tenencias.MovimientosPrestamos;
    using Newtonsoft.Json;
    using Serilog.Events;
    using Fenberel.Services;
    using Fenberel.Wrapper.Negocio.CRM;
    using Microsoft.Xrm.Sdk;

    /// <inheritdoc />
    public class TenenciaPrestamosNegocio : POMBaseRepository
    {
        
        /// <summary>
        /// Both methods read this on their first line, so instances that call them must come from
        /// the two-argument constructor.
        /// </summary>
        private DataLogInterno DataLogInterno;
        

        /// <inheritdoc />
        public TenenciaPrestamosNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        /// <inheritdoc />
        public TenenciaPrestamosNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;  
        }

        /// <summary>
        /// Método que ejecuta la lógica de negocio que invoca el servicio
        /// y recupera el resultado.
        /// </summary>     
        /// <returns>
        /// Objeto TenenciaPrestamo.
        /// </returns>
        public TenenciaPrestamo GetLoansSummaryHolding(string token)
        {
            // Cast through object compiles for any declared type; a runtime mismatch throws before
            // the try and is not logged.
            var objLogueo = (Logueo)(object)this.DataLogInterno.objLogueo;
            var objRetorno = new TenenciaPrestamo(); 
            var url = Ambiente.URL;

            this.DataLogInterno.SetDataLog(objLogueo.Get(url, TipoLog.INI));

            try
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a ejecutar la invocación al servicio")); 
                // Summary URL is used as configured; only the installments call below fills a
                // placeholder.
                var respuesta = base.Ejecutar(url, token);
                this.DataLogInterno.SetDataLog(objLogueo.Get("Finalicé la invocación al servicio")); 

                this.DataLogInterno.SetDataLog(objLogueo.Get(respuesta, TipoLog.RS)); 
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a deserializar el response")); 
                
                var respuestaJson = JsonConvert.DeserializeObject(respuesta);
                // Untyped deserialization followed by ToString hands the entity re-serialized JSON
                // text, not the raw reply.
                objRetorno = new TenenciaPrestamo(respuestaJson.ToString());
                   
            }
            catch (Exception ex)
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get($"Error en {nameof(TenenciaPrestamosNegocio)}", TipoLog.ERR), LogEventLevel.Error, ex);
                // Rethrown as a plain Exception with the same message, keeping the original as
                // InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs on success and failure; the stamped object reaches the caller only on
                // success.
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
        /// Objeto MovimientosPrestamos.
        /// </returns>
        public MovimientosPrestamos GetLoansInstallments(string token,string loan_id)
        {
            var objLogueo = (Logueo)(object)this.DataLogInterno.objLogueo;
            var objRetorno = new MovimientosPrestamos(); 
            // Only {0} is replaced, with the loan id as given, e.g. a template ending
            // /loans/{0}/installments with L1 gives /loans/L1/installments; this happens before
            // the try, so a failure here is not logged.
            var url = Ambiente.URL.Replace("{0}",loan_id);

            this.DataLogInterno.SetDataLog(objLogueo.Get(url, TipoLog.INI));

            try
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a ejecutar la invocación al servicio")); 
                var respuesta = base.Ejecutar(url, token);
                this.DataLogInterno.SetDataLog(objLogueo.Get("Finalicé la invocación al servicio")); 

                this.DataLogInterno.SetDataLog(objLogueo.Get(respuesta, TipoLog.RS)); 
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a deserializar el response")); 
                
                var respuestaJson = JsonConvert.DeserializeObject(respuesta);
                // Same re-serialization step as the summary, here feeding MovimientosPrestamos.
                objRetorno = new MovimientosPrestamos(respuestaJson.ToString());
                   
            }
            catch (Exception ex)
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get($"Error en {nameof(TenenciaPrestamosNegocio)}", TipoLog.ERR), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Same MessageId stamp as the summary method, applied even when the call failed.
                objRetorno.Meta.messageId = objLogueo.MessageId;
                this.DataLogInterno.SetDataLog(objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.INI));
            }

            return objRetorno;
        }
    }
}
