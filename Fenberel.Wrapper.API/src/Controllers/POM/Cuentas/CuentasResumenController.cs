/*
 * Serves a GET endpoint that returns the summary of the person's accounts as a JSON object, using
 * the configuration entry named by ServiceName. The action logs a start entry, calls
 * GetAccountsSummary with a token obtained through ObtenerToken, and reparses the serialized
 * result into a JObject. When the result is null or an exception is raised, it returns a
 * TenenciaCuenta built with an error event and the log MessageId. The end entry is logged from
 * finally.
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
    public class CuentasResumenController : ControllerGenerica
    {
        private Logueo _logueo;

        private string ServiceName = "Tenencias Cuentas 1";

        public CuentasResumenController() : base()
        {
            // The cast requires objLogueo to be a Logueo, otherwise construction throws
            // InvalidCastException. setOrigen tags the entries this controller logs with the
            // accounts origin.
            _logueo = (Logueo)_loggerServices.objLogueo;
            _logueo.setOrigen(OrigenExterno.MS_AG_Tenencias_Cuentas);
        }

        /// <summary>
        /// OBTENER LOS RESUMENES DE CUENTAS A COMPLETAR.
        /// </summary>
        /// <remarks>
        ///<para> 
        ///OBTENER LOS RESUMENES DE CUENTAS A COMPLETAR.
        ///</para> 
        ///</remarks>
        /// <response code="200">OK.</response>
        /// <param name="IdPersona">IdPersona.</param>
        [Route("api/Tenencias/CuentasResumen")]
        [HttpGet]
        public object CuentasResumen(string IdPersona)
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

                // Only the token identifies whose accounts are summarized; no account number is
                // sent.
                var jsonBuro = JsonConvert.SerializeObject(cliente.GetAccountsSummary(ObtenerToken(IdPersona)));


                if (jsonBuro == null || jsonBuro == "null")
                    ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new TenenciaCuenta(new Entidades.Evento(TipoEventoEnum.ERROR_PARAMETROS_INVALIDOS), new Guid(_logueo.MessageId))
                        ));
                else
                    ret = Newtonsoft.Json.Linq.JObject.Parse(jsonBuro.ToString());

            }
            catch (Exception exception)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: " + exception?.ToString(), TipoLog.Error), LogEventLevel.Error);
                ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new TenenciaCuenta(new Entidades.Evento(TipoEventoEnum.ERROR_EJECUCION), new Guid(_logueo.MessageId))
                        ));

            }
            finally
            {
                // Runs after both the success path and the error path, so every request logs a
                // start entry and an end entry.
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }

            return ret;
        }
    }
}
