/*
 * Serves a GET that returns loyalty-point movements for a contract over a date window computed at
 * request time. It prepares the header from the contract id, finds the ListarMovimientosPuntos
 * settings and asks the business class for movements between the two dates. The result is returned
 * as a JObject, or as a Message-only object after any exception is logged.
 */
using System;
using System.Net.Http;
using System.Web.Http;
using Newtonsoft.Json;
using Fenberel.Wrapper.Negocio.BUS.ListarMovimientosPuntos;
using Fenberel.Wrapper.Negocio;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Newtonsoft.Json.Linq;
using Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos;
using Fenberel.Wrapper.Entidades.BUS.TAM;

namespace Fenberel.Wrapper.API.Controllers.BUS.Quiero
{
    public class ListarMovimientosPuntosQuieroController : ControllerGenerica
    {
        Logueo _logueo;
        private string ServiceName = "ListarMovimientosPuntos";

        public ListarMovimientosPuntosQuieroController()
        {
            //agregado para logs
            _loggerServices.objLogueo.setOrigen(OrigenExterno.WebSite);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/Quiero/ListarMovimientosPuntosQuieroPorContrato")]
        public Object ListarMovimientosPuntosQuieroPorContrato(string IdContrato)
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            Object rta;
            try
            {
                // Unlike the person-based controllers, no log host id is set here; the contract id
                // alone seeds the header.
                PrecargarHeader(IdContrato, false);
                var _configuracion = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                ConsultaMovimientoContratoFidelizacion business = new ConsultaMovimientoContratoFidelizacion(_configuracion, _loggerServices);
                // The helper is given -3 and its result is read as an array: element 0 is the
                // start date, element 1 the end date, and both are passed unchanged to the
                // business call.
                var fechas = Funciones.GetFechaDesdeHasta(-3);
                var FechaDesde = fechas[0];
                var FechaHasta = fechas[1];
                string json = JsonConvert.SerializeObject(business.ListarMovimientosPuntos(_header, IdContrato, FechaDesde, FechaHasta));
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
    }
}
