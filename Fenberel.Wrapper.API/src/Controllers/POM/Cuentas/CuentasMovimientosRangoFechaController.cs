/*
 * Serves a GET endpoint that returns an account's movements between two caller-supplied dates,
 * filling in defaults when either is missing. After the start log entry, the action builds
 * TenenciaCuentasNegocio from the configuration entry named by ServiceName and fills in any
 * missing date bound. It then calls GetAccountsMovements with a token, the account number and both
 * date strings, and converts the serialized result to a JObject. Null results and exceptions are
 * answered with a MovimientosCuenta error object carrying the log MessageId, and the end entry is
 * always logged.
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
    public class CuentasMovimientosRangoFechaController : ControllerGenerica
    {
        private Logueo _logueo;

        private string ServiceName = "Tenencias Cuentas 3";

        public CuentasMovimientosRangoFechaController() : base()
        {
            _logueo = (Logueo)_loggerServices.objLogueo;
            _logueo.setOrigen(OrigenExterno.MS_AG_Tenencias_Cuentas);
        }

        /// <summary>
        /// OBTENER LOS MOVIMIENTOS DE CUENTAS within FechaDesde y FechaHasta.
        /// </summary>
        /// <remarks>
        ///<para> 
        ///OBTENER LOS MOVIMIENTOS DE CUENTAS within FechaDesde y FechaHasta.
        ///</para> 
        ///</remarks>
        /// <response code="200">OK.</response>
        /// <param name="IdPersona"> IdPersona.  </param>
        /// <param name="NroCuenta"> NroCuenta.  </param>
        /// <param name="FechaDesde"> FechaDesde.  </param>
        /// <param name="FechaHasta"> FechaHasta.  </param>
        [Route("api/Tenencias/CuentasMovimientosRangoFecha")]
        [HttpGet]
        public object CuentasMovimientosRangoFecha(string IdPersona, string NroCuenta, string FechaDesde, string FechaHasta)
        {
            // The query IdPersona is overwritten by the base class's idPersona, so the token is
            // always requested for that identity.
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

                // An empty or missing start defaults to thirty days before the current local time,
                // formatted as yyyy-MM-dd. A supplied value is passed on as given, with no format
                // check.
                if (string.IsNullOrEmpty(FechaDesde))
                {
                    var fechaDesde = DateTime.Now;
                    fechaDesde = fechaDesde.AddDays(-30);
                    FechaDesde = fechaDesde.ToString("yyyy-MM-dd");
                }

                // An empty or missing end defaults to the current local date in the same format,
                // so omitting both bounds asks for the last thirty days.
                if (string.IsNullOrEmpty(FechaHasta))
                {
                    var fechaHasta = DateTime.Now;
                    FechaHasta = fechaHasta.ToString("yyyy-MM-dd");
                }

                var jsonBuro = JsonConvert.SerializeObject(cliente.GetAccountsMovements(
                    this.ObtenerToken(IdPersona),
                    NroCuenta,
                    FechaDesde,
                    FechaHasta
                ));

                // JObject.Parse accepts only a JSON object. If the service result serializes to an
                // array or a scalar, Parse throws and the catch below returns the execution-error
                // object instead.
                if (jsonBuro == null || jsonBuro == "null")
                    ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new MovimientosCuenta(new Entidades.Evento(TipoEventoEnum.ERROR_PARAMETROS_INVALIDOS), new Guid(_logueo.MessageId))
                        ));
                else
                    ret = Newtonsoft.Json.Linq.JObject.Parse(jsonBuro.ToString());

            }
            catch (Exception exception)
            {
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
