/*
 * Serves a GET that returns the upcoming point expirations for a contract. CrearRequest wraps the
 * contract id in a request object, which is passed with the prepared header to the business class
 * configured under ListarProximosVencimientoPuntos. The reply is serialized and reparsed as a
 * JObject; errors are logged and replaced by a Message-only object, and the end line is always
 * logged.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;
using Fenberel.Wrapper.Negocio.BUS.ListarProximosVencimientoPuntos;
using Fenberel.Wrapper.Negocio;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Newtonsoft.Json.Linq;
using Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos;

namespace Fenberel.Wrapper.API.Controllers.BUS.Quiero
{
    public class ListarProximosVencimientoPuntosController : ControllerGenerica
    {
        Logueo _logueo;
        private string ServiceName = "ListarProximosVencimientoPuntos";

        public ListarProximosVencimientoPuntosController()
        {
            //agregado para logs
            _loggerServices.objLogueo.setOrigen(OrigenExterno.WebSite);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/Quiero/ListarProximosVencimientoPuntos")]
        public Object ListarProximosVencimientoPuntos(string IdContrato)
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            Object rta;
            try
            {
                PrecargarHeader(IdContrato, false);
                var _configuracion = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                ListarProximosVencimientoPuntosNegocio business = new ListarProximosVencimientoPuntosNegocio(_configuracion, _loggerServices);
                // JObject.Parse throws if the serialized reply is not a JSON object (for example
                // the text "null"), which sends the request to the error branch.
                string json = JsonConvert.SerializeObject(business.ObtenerListaProximosVencimientosPuntosQuiero(_header, CrearRequest(IdContrato)));
                rta = JObject.Parse(json);
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                rta = JObject.Parse(JsonConvert.SerializeObject(new { Message = "Error en " + ServiceName }));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
            }
            return rta;
        }

        /// <summary>
        /// Builds the minimal request: only Datos.IdContrato is filled, and Datos gets a new
        /// instance first so that the property write has an object to land on.
        /// </summary>
        private ListarProximosVencimientoPuntosRequest CrearRequest(string idContrato)
        {
            ListarProximosVencimientoPuntosRequest _request = new ListarProximosVencimientoPuntosRequest();
            _request.Datos = new Datos();
            _request.Datos.IdContrato = idContrato;
            return _request;
        }
    }
}
