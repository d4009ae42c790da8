/*
 * Reads account holdings from three configured endpoints: a summary, the detail of one account,
 * and one account's movements between two dates. Each method fills placeholders in Ambiente.URL by
 * plain string replacement, calls the body-less base request with the token, logs each stage
 * through the shared DataLogInterno and builds its entity from the re-serialized JSON reply. The
 * detail method adds an enrichment step: it looks up the first datum's commercial product code in
 * a CRM table and copies the matching description into the result. Failures are logged and
 * rethrown wrapped, and every method stamps the log's MessageId onto its result in finally.
 */
namespace Fenberel.Wrapper.Negocio.POM
{
    using System;
    using Fenberel.Core.Domain;
    using Fenberel.Core.Domain.Logueo;
    using Fenberel.Wrapper.Entidades.Log;
    using Fenberel.Wrapper.Entidades.Tenencias.Cuentas;
    using Fenberel.Wrapper.Entidades.Tenencias.CuentasDetalle;
    using Fenberel.Wrapper.Entidades.Tenencias.MovimientosCuenta;
    using Newtonsoft.Json;
    using Serilog.Events;
    using Fenberel.Services;
    using Fenberel.Wrapper.Negocio.CRM;
    using Microsoft.Xrm.Sdk;

    /// <inheritdoc />
    public class TenenciaCuentasNegocio : POMBaseRepository
    {  
        /// <summary>
        /// Every method reads this immediately, so it must be supplied through the two-argument
        /// constructor.
        /// </summary>
        private DataLogInterno DataLogInterno;

        /// <inheritdoc />
        public TenenciaCuentasNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        /// <inheritdoc />
        public TenenciaCuentasNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;  
        }

        /// <summary>
        /// Método que ejecuta la lógica de negocio que invoca el servicio
        /// y recupera el resultado.
        /// </summary>     
        /// <returns>
        /// Objeto TenenciaCuenta.
        /// </returns>
        public TenenciaCuenta GetAccountsSummary(string token)
        {
            var objLogueo = (Logueo)(object)this.DataLogInterno.objLogueo;
            var objRetorno = new TenenciaCuenta(); 
            var url = Ambiente.URL;

            this.DataLogInterno.SetDataLog(objLogueo.Get(url, TipoLog.INI));

            try
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a ejecutar la invocación al servicio")); 
                // URL is used as configured, with no placeholder filled, unlike the two
                // per-account methods below.
                var respuesta = base.Ejecutar(url, token);
                this.DataLogInterno.SetDataLog(objLogueo.Get("Finalicé la invocación al servicio")); 

                this.DataLogInterno.SetDataLog(objLogueo.Get(respuesta, TipoLog.RS)); 
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a deserializar el response")); 
                
                var respuestaJson = JsonConvert.DeserializeObject(respuesta);
                objRetorno = new TenenciaCuenta(respuestaJson.ToString());
                   
            }
            catch (Exception ex)
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get($"Error en {nameof(TenenciaCuentasNegocio)}", TipoLog.ERR), LogEventLevel.Error, ex);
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
        /// Método que ejecuta la lógica de negocio que invoca el servicio
        /// y recupera el resultado.
        /// </summary>     
        /// <returns>
        /// Objeto TenenciaCuentaDetalle.
        /// </returns>
        public TenenciaCuentaDetalle GetAccountDetail(string token,string nroCuenta)
        {
            var objLogueo = (Logueo)(object)this.DataLogInterno.objLogueo;
            var objRetorno = new TenenciaCuentaDetalle(); 
            // Plain Replace, not string.Format: every literal {0} becomes the account number, e.g.
            // a template ending /accounts/{0}/detail with 123 gives /accounts/123/detail; a
            // template without {0} is used unchanged.
            var url = Ambiente.URL.Replace("{0}",nroCuenta);

            this.DataLogInterno.SetDataLog(objLogueo.Get(url, TipoLog.INI));

            try
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a ejecutar la invocación al servicio")); 
                var respuesta = base.Ejecutar(url, token);
                this.DataLogInterno.SetDataLog(objLogueo.Get("Finalicé la invocación al servicio")); 

                this.DataLogInterno.SetDataLog(objLogueo.Get(respuesta, TipoLog.RS)); 
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a deserializar el response")); 
                
                var respuestaJson = JsonConvert.DeserializeObject(respuesta);
                objRetorno = new TenenciaCuentaDetalle(respuestaJson.ToString());

                // Enrichment runs only when a first datum exists with a product whose
                // commercial_product_id is not null, not empty and not the literal text "null";
                // only Datum[0] is enriched, any further entries are left as parsed.
                if(objRetorno != null && objRetorno.Datum != null && objRetorno.Datum.Count > 0 && objRetorno.Datum[0].product != null && objRetorno.Datum[0].product.commercial_product_id != null && objRetorno.Datum[0].product.commercial_product_id != "" && objRetorno.Datum[0].product.commercial_product_id != "null")
                {
                    // A new CRM helper is created on every enriched call and not kept on the
                    // instance.
                    CRMGenericoNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, EntityCollection> cRMGenericoNegocio = new CRMGenericoNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, EntityCollection>();
                    // Loads the corporate table selected by a fixed identifier; its rows are
                    // matched below by their mcs_codigo attribute.
                    EntityCollection resp = cRMGenericoNegocio.ObtenerTablaCorporativa("576044b4-bcbc-59ff-4d01-979066ffeb3f");
                    foreach(Entity item in resp.Entities)
                    {
                        // Converting through Int64 drops leading zeros before the string
                        // comparison, so an id of "0042" matches a row coded "42"; a non-numeric
                        // id throws FormatException, which the catch logs and rethrows, losing the
                        // already parsed detail.
                        if(item.GetAttributeValue<string>("mcs_codigo") == Convert.ToInt64(objRetorno.Datum[0].product.commercial_product_id).ToString())
                        {
                            objRetorno.Datum[0].product.commercial_product_descripcion = item.GetAttributeValue<string>("mcs_descripcion");
                            // Stops at the first matching row; if no row matches,
                            // commercial_product_descripcion keeps whatever value the deserialized
                            // entity gave it.
                            break;
                        }
                    }    
                }
                    
            }
            catch (Exception ex)
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get($"Error en {nameof(TenenciaCuentasNegocio)}", TipoLog.ERR), LogEventLevel.Error, ex);
                // Wrapped the same way as the other methods, so a CRM or conversion failure
                // surfaces as a plain Exception too.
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
        /// Método que ejecuta la lógica de negocio que invoca el servicio
        /// y recupera el resultado.
        /// </summary>     
        /// <returns>
        /// Objeto MovimientosCuenta.
        /// </returns>
        public MovimientosCuenta GetAccountsMovements(string token,string nroCuenta, string FechaDesde, string FechaHasta)
        {
            var objLogueo = (Logueo)(object)this.DataLogInterno.objLogueo;
            MovimientosCuenta objRetorno = new MovimientosCuenta(); 
            
            try
            {
                // Built inside the try, unlike the other methods, so a failure while building the
                // URL is logged as an error; {0}, {1} and {2} take the account number and both
                // date strings exactly as passed, with no date formatting.
                var url = Ambiente.URL.Replace("{0}",nroCuenta).Replace("{1}",FechaDesde).Replace("{2}",FechaHasta);
                this.DataLogInterno.SetDataLog(objLogueo.Get(url, TipoLog.INI));
                
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a ejecutar la invocación al servicio")); 
                var respuesta = base.Ejecutar(url, token);
                this.DataLogInterno.SetDataLog(objLogueo.Get("Finalicé la invocación al servicio")); 

                this.DataLogInterno.SetDataLog(objLogueo.Get(respuesta, TipoLog.RS)); 
                this.DataLogInterno.SetDataLog(objLogueo.Get("Voy a deserializar el response")); 
                
                var respuestaJson = JsonConvert.DeserializeObject(respuesta);
                objRetorno = new MovimientosCuenta(respuestaJson.ToString());
                   
            }
            catch (Exception ex)
            {
                this.DataLogInterno.SetDataLog(objLogueo.Get($"Error en {nameof(TenenciaCuentasNegocio)}", TipoLog.ERR), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Copies the MessageId whether or not the call succeeded; on failure the stamped
                // object is not returned.
                objRetorno.Meta.messageId = objLogueo.MessageId;
                this.DataLogInterno.SetDataLog(objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.INI));
            }

            return objRetorno;
        }
    }
}
