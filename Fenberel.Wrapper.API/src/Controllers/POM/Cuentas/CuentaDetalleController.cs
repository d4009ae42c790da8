/*
 * Serves a GET endpoint that returns the additional detail of one account as a JSON object. The
 * constructor tags the log entry with the accounts origin. The action then logs a start entry and
 * builds a TenenciaCuentasNegocio from the configuration entry whose Nombre equals ServiceName. It
 * fetches the detail with a token obtained for the person and round-trips the result through JSON
 * text into a JObject. A null result or any exception becomes a TenenciaCuentaDetalle carrying an
 * error event and the log's MessageId, and an end entry is logged in every case.
 */
using System;
using Newtonsoft.Json;
using System.Web.Http;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Tenencias;
using Fenberel.Wrapper.Entidades.Tenencias.Cuentas;
using Fenberel.Wrapper.Entidades.Tenencias.CuentasDetalle;
using Fenberel.Wrapper.Entidades.Tenencias.ExtractosBancarios;
using Fenberel.Wrapper.Entidades.Tenencias.MovimientosCuenta;
using Fenberel.Wrapper.Negocio.POM;
using Fenberel.Wrapper.Entidades.Log;
using Serilog.Events;

namespace Fenberel.Wrapper.API.Controllers.POM.Cuentas
{
    public class CuentaDetalleController : ControllerGenerica
    {
        private Logueo _logueo;

        /// <summary>
        /// Serves both as the key for the configuration lookup and as the label in every log
        /// message, so changing it changes which configuration entry is found.
        /// </summary>
        private string ServiceName = "Tenencias Cuentas 2";

        public CuentaDetalleController() : base()
        {
            _logueo = (Logueo)_loggerServices.objLogueo;
            _logueo.setOrigen(OrigenExterno.MS_AG_Tenencias_Cuentas);
        }

        /// <summary>
        /// OBTENER INFORMACION ADICIONAL DE UNA CUENTA.
        /// </summary>
        /// <remarks>
        ///<para> 
        ///OBTENER INFORMACION ADICIONAL DE UNA CUENTA.
        ///</para> 
        ///</remarks>
        /// <response code="200">OK.</response>
        /// <param name="IdPersona">IdPersona.</param>
        /// <param name="NroCuenta">NroCuenta.</param>
        [Route("api/Tenencias/CuentaDetalle")]
        [HttpGet]
        public object CuentaDetalle(string IdPersona, string NroCuenta)
        {
            // The IdPersona query argument is replaced by the base controller's idPersona before
            // any use, so the token, the host id and the logs all rely on that value.
            IdPersona = this.idPersona;
            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            object ret;
            try
            {
                _loggerServices.IdHost = IdPersona;

                var cliente = new TenenciaCuentasNegocio(
                        ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName),
                        _loggerServices
                    );

                var jsonBuro = JsonConvert.SerializeObject(cliente.GetAccountDetail(ObtenerToken(IdPersona), NroCuenta));


                // SerializeObject turns a null detail into the text "null", which lands here and
                // is answered with an invalid-parameters event instead of the data.
                if (jsonBuro == null || jsonBuro == "null")
                    ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new TenenciaCuentaDetalle(new Entidades.Evento(TipoEventoEnum.ERROR_PARAMETROS_INVALIDOS), new Guid(_logueo.MessageId))
                        ));
                else
                    ret = Newtonsoft.Json.Linq.JObject.Parse(jsonBuro.ToString());

            }
            catch (Exception exception)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: " + exception?.ToString(), TipoLog.Error), LogEventLevel.Error);
                ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new TenenciaCuentaDetalle(new Entidades.Evento(TipoEventoEnum.ERROR_EJECUCION), new Guid(_logueo.MessageId))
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
