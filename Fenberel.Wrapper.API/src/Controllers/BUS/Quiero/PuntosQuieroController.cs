/*
 * Serves a GET that returns the loyalty contract for a person. The person id is zero-padded to ten
 * characters, then used as log host id and header key before the business class configured under
 * ObtenerContratoFidelizacionPorIdCliente is queried. The reply comes back as a JObject, or as a
 * Message-only object after an error is logged.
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
using Fenberel.Wrapper.Negocio.BUS.PuntosQuiero;

namespace Fenberel.Wrapper.API.Controllers.BUS.Quiero
{
    public class PuntosQuieroController : ControllerGenerica
    {
        Logueo _logueo;

        private string ServiceName = "ObtenerContratoFidelizacionPorIdCliente";

        public PuntosQuieroController()
        {
            //agregado para logs
            _loggerServices.objLogueo.setOrigen(OrigenExterno.WebSite);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/Quiero/PuntosQuieroPorCliente")]
        public Object PuntosQuieroPorCliente(string IdPersona)
        {
            // The parameter is overwritten by the inherited idPersona field before padding.
            IdPersona = idPersona;
            // Prepends zeros until the length reaches 10, e.g. "12345" becomes "0000012345"; ids
            // of ten or more characters are left as is. This runs before the try block, so a null
            // id throws out of the action without the error JSON or the start and end log lines.
            while (IdPersona.Length < 10)
                IdPersona = "0" + IdPersona;

            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            Object rta;
            try
            {
                _loggerServices.IdHost = IdPersona;
                PrecargarHeader(IdPersona, false);
                var _configuracion = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                ConsultaContratoFidelizacionNegocio business = new ConsultaContratoFidelizacionNegocio(_configuracion, _loggerServices);
                string json = JsonConvert.SerializeObject(business.ObtenerContratoFidelizacionPorIdCliente(_header, IdPersona));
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
