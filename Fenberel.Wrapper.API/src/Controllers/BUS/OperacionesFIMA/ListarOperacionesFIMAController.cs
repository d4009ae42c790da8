/*
 * Exposes a GET endpoint that lists a client's operations in one fund and returns them as a JSON
 * object. Each call logs its start and end and preloads _header for the person. CrearRequest then
 * builds a ListarOperacionesRequest from the person id, the fund id and a date range. That request
 * goes to OperacionesFIMANegocio, configured from the entry named by ServiceName. The reply
 * becomes a JObject by serializing and parsing it, and any exception becomes a single Message
 * property.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.BUS.OperacionesFIMA;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.BUS.OperacionesFIMA
{
    public class ListarOperacionesFIMAController : ControllerGenerica
    {
        private Logueo _logueo;
        private string ServiceName = "ListarOperacionesFIMA";

        public ListarOperacionesFIMAController()
        {
            _loggerServices.objLogueo.setOrigen(OrigenExterno.API);

            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/Tenencias/ListarOperacionesFIMA")]
        public object ListarOperacionesFIMA(string IdPersona, string IdFondo)
        {
            // Only IdPersona is replaced by the inherited idPersona; IdFondo is still taken from
            // the query string.
            IdPersona = idPersona;
            //LOG DE INICIO LLAMADA SERVICIO
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName), Serilog.Events.LogEventLevel.Information);

            JObject resultado;

            try
            {
                _loggerServices.IdHost = IdPersona;

                //PRECARGAMOS EL HEADER
                PrecargarHeader(IdPersona, false);

                //LOG PARA LA LIBRERIA
                OperacionesFIMANegocio operacionesFinal = new OperacionesFIMANegocio(Configuracion.ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);

                //CONSULTO EL SERVICIO
                string JsonSerializado = JsonConvert.SerializeObject(operacionesFinal.ObtenerTenenciaFIMA(_header, CrearRequest(IdPersona, IdFondo)));
                // Parse throws on a reply that is not a JSON object, such as null, which leads to
                // the Message response.
                resultado = JObject.Parse(JsonSerializado);
            }

            catch (Exception msg)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Error en " + ServiceName + ". Excepción: " + msg, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                resultado = new JObject(new JProperty("Message", msg.Message));
            }
            finally
            {
                //LOG DE TERMINO LLAMADA SERVICIO
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName), Serilog.Events.LogEventLevel.Information);
            }

            return resultado;
        }

        /// <summary>
        /// The idPersona parameter shadows the inherited member of the same name, so the value
        /// passed in is the one used. The range comes from Funciones.GetFechaDesdeHasta(-1) as an
        /// array: index 0 is the start date, index 1 the end date.
        /// </summary>
        private ListarOperacionesRequest CrearRequest(string idPersona, string idFondo)
        {
            ListarOperacionesRequest request = new ListarOperacionesRequest();

            string[] fechaDesdeHasta = Funciones.GetFechaDesdeHasta(-1);

            request.IdCliente = idPersona;
            request.IdFondo = idFondo;
            request.FechaDesde = fechaDesdeHasta[0];
            request.FechaHasta = fechaDesdeHasta[1];

            return request;
        }
    }
}
