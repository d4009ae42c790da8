/*
 * Serves a GET endpoint that returns an account's movements over a period fixed on the server, as
 * a JSON object. The constructor sets the log origin, and the action logs a start entry. It then
 * builds TenenciaCuentasNegocio from the configuration entry named by ServiceName, calls
 * GetAccountsMovements with a token and the computed dates, and converts the result to a JObject.
 * Null results and exceptions become a MovimientosCuenta error response stamped with the log
 * MessageId, and the end entry is logged from finally.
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
    public class CuentasMovimientosController : ControllerGenerica
    {
        private Logueo _logueo;

        /// <summary>
        /// CuentasMovimientosRangoFechaController has the same value, so both endpoints read the
        /// same configuration entry and write identical log labels.
        /// </summary>
        private string ServiceName = "Tenencias Cuentas 3";

        public CuentasMovimientosController() : base()
        {
            _logueo = (Logueo)_loggerServices.objLogueo;
            _logueo.setOrigen(OrigenExterno.MS_AG_Tenencias_Cuentas);
        }

        /// <summary>
        /// OBTENER LOS MOVIMIENTOS DE CUENTAS (ULTIMOS 30 DIAS).
        /// </summary>
        /// <remarks>
        ///<para> 
        ///OBTENER LOS MOVIMIENTOS DE CUENTAS (ULTIMOS 30 DIAS).
        ///</para> 
        ///</remarks>
        /// <response code="200">OK.</response>
        /// <param name="IdPersona"> IdPersona.  </param>
        /// <param name="NroCuenta"> NroCuenta.  </param>
        [Route("api/Tenencias/CuentasMovimientos")]
        [HttpGet]
        public object CuentasMovimientos(string IdPersona, string NroCuenta)
        {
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

                // The range does not come from the caller: GetFechaDesdeHasta(-1) returns a
                // two-item array whose first item is passed as the start and second as the end of
                // the query.
                var fechas = Fenberel.Wrapper.Entidades.Funciones.GetFechaDesdeHasta(-1);

                var fechaDesde = fechas[0];

                var FechaHasta = fechas[1];

                var jsonBuro = JsonConvert.SerializeObject(cliente.GetAccountsMovements(
                    this.ObtenerToken(IdPersona),
                    NroCuenta,
                    fechaDesde,
                    FechaHasta
                ));

                if (jsonBuro == null || jsonBuro == "null")
                    ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new MovimientosCuenta(new Entidades.Evento(TipoEventoEnum.ERROR_PARAMETROS_INVALIDOS), new Guid(_logueo.MessageId))
                        ));
                else
                    ret = Newtonsoft.Json.Linq.JObject.Parse(jsonBuro.ToString());

            }
            catch (Exception exception)
            {
                // Logs the full exception text at Error level. The fallback response still calls
                // new Guid(_logueo.MessageId), so MessageId must hold a GUID string or this
                // handler itself throws.
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: " + exception?.ToString(), TipoLog.Error), LogEventLevel.Error);
                ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new MovimientosCuenta(new Entidades.Evento(TipoEventoEnum.ERROR_EJECUCION), new Guid(_logueo.MessageId))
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
