/*
 * Serves a GET that lists the companies linked to a customer identified by document type and
 * number. It follows the same log, header, settings lookup, business call and JSON return path as
 * the sibling controllers. Failures are logged at Error level and answered with a JSON object
 * holding only a Message.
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
using Fenberel.Wrapper.Negocio.BUS;
using Fenberel.Wrapper.Entidades.EmpresasClienteGO;

namespace Fenberel.Wrapper.API.Controllers.BUS.ListarEmpresasClienteGO
{
    public class ListarEmpresasClienteGOController : ControllerGenerica
    {
        Logueo _logueo;

        /// <summary>
        /// Settings are looked up under this name, which differs from the route name, so the
        /// settings entry's Nombre has to match this string rather than the route.
        /// </summary>
        private string ServiceName = "ConsultaClienteGO";

        public ListarEmpresasClienteGOController()
        {
            //agregado para logs
            _loggerServices.objLogueo.setOrigen(OrigenExterno.WebSite);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/ListarEmpresasClienteGO")]
        public Object ListarEmpresasClienteGO(string TipoDocumento, string NroDocumento)
        {
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            Object rta;
            try
            {
                // The log host id comes from the inherited idPersona, while the header below is
                // keyed by the document data.
                _loggerServices.IdHost = idPersona;
                // Type and number are joined with no separator, e.g. "1" and "234" give "1234".
                PrecargarHeader(TipoDocumento + NroDocumento, false);
                var _configuracion = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);

                ListarEmpresasClienteGONegocio business = new ListarEmpresasClienteGONegocio(_configuracion, _loggerServices);

                ListarEmpresasClienteGOResponse response = business.ListarEmpresasClienteGO(_header, TipoDocumento, NroDocumento);

                string json = JsonConvert.SerializeObject(response);
                rta = JObject.Parse(json);
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                rta = JObject.FromObject(new { Message = "Error en " + ServiceName });
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
            }
            return rta;
        }
    }
}
