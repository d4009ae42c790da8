/*
 * Serves a GET endpoint that lists bank statements for the person over a server-computed period,
 * filtered by Tipo and Filtros. The action logs a start entry and builds ExtractosBancariosNegocio
 * from the configuration entry named by ServiceName. It delegates the call and the JSON
 * serialization to ObtenerExtractosPorTipo, and the returned text is reparsed into a JObject. A
 * null result or an exception produces an ExtractosBancario carrying an error event and the log
 * MessageId, and the end entry is always logged.
 */
using System;
using Newtonsoft.Json;
using System.Web.Http;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Tenencias.ExtractosBancarios;
using Fenberel.Wrapper.Negocio.POM;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Log;
using Serilog.Events;

namespace Fenberel.Wrapper.API.Controllers.POM.ExtractosBancarios
{
    public class ExtractosBancariosController : ControllerGenerica
    {
        private Logueo _logueo;

        private string ServiceName = "ObtenerExtractosBancarios";

        public ExtractosBancariosController() : base()
        {
            _logueo = (Logueo)_loggerServices.objLogueo;
            // The statement controllers tag their logs with the statement origin rather than the
            // accounts origin.
            _logueo.setOrigen(OrigenExterno.MS_AG_EstadoCuenta);
        }

        /// <summary>
        /// OBTENER LOS EXTRACTOS BANCARIOS
        /// </summary>
        /// <remarks>
        ///<para> 
        ///OBTENER LOS EXTRACTOS BANCARIOS.
        ///</para> 
        ///</remarks>
        /// <response code="200">OK.</response>
        /// <param name="IdPersona"> IdPersona. </param>
        /// <param name="Tipo">
        ///<para> 
        ///Tipo.
        ///</para> 
        ///<para>
        ///Admite: 1, 2, 3 o 4.
        ///</para> 
        ///</param>
        /// <param name="Filtros"> Filtros.  </param>
        [Route("api/Tenencias/ObtenerExtractosBancarios")]
        [HttpGet]
        public object ObtenerExtractosBancarios(string IdPersona, ExtractosBancariosRequestTipoEnum Tipo, string Filtros)
        {
            IdPersona = this.idPersona;
            _loggerServices.SetDataLog(_logueo.Get($"Inicio {ServiceName}"));
            object ret;
            try
            {
                _loggerServices.IdHost = IdPersona;
                var cliente = new ExtractosBancariosNegocio(
                    ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName),
                    _loggerServices
                );

                var jsonBuro = ObtenerExtractosPorTipo(IdPersona, Tipo, Filtros,cliente);
                // Checks the text from ObtenerExtractosPorTipo. A null service result arrives as
                // "null" and yields an invalid-parameters event.
                if (jsonBuro == null || jsonBuro == "null")
                    ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new ExtractosBancario(new Entidades.Evento(TipoEventoEnum.ERROR_PARAMETROS_INVALIDOS), new Guid(_logueo.MessageId))
                        ));
                else
                    ret = Newtonsoft.Json.Linq.JObject.Parse(jsonBuro.ToString());

            }
            catch (Exception exception)
            {
                _loggerServices.SetDataLog(_logueo.Get($"Error en {ServiceName}. Excepción: " + exception?.ToString(), TipoLog.Error), LogEventLevel.Error);
                ret = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(
                            new ExtractosBancario(new Entidades.Evento(TipoEventoEnum.ERROR_EJECUCION), new Guid(_logueo.MessageId))
                        ));

            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get($"Fin {ServiceName}"));
            }

            return ret;
        }


        /// <summary>
        /// Forwards Tipo and Filtros unchanged to GetExtractos without branching on Tipo. The range
        /// always comes from GetFechaDesdeHasta(-12), with the first item as start and the second
        /// as end, and a null service result comes back as the text "null" for the caller to check.
        /// </summary>
        private string ObtenerExtractosPorTipo(string IdPersona, ExtractosBancariosRequestTipoEnum Tipo, string Filtros, ExtractosBancariosNegocio cliente)
        {
            string JsonString = string.Empty;
            string[] fechas = Funciones.GetFechaDesdeHasta(-12);
            var fechaDesde = fechas[0];
            var FechaHasta = fechas[1];
            JsonString = JsonConvert.SerializeObject(cliente.GetExtractos(this.ObtenerToken(IdPersona), fechaDesde, FechaHasta, Tipo, Filtros));

            return JsonString;
        }

    }
}
