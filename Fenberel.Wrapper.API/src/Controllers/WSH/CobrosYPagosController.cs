/*
 * Web API endpoint that returns a person's collections and payments as JSON. The base constructor
 * loads configuration and the logger, and this constructor retags the log origin. The action looks
 * up the ObtenerCobrosYPagos environment entry and calls the business layer. It returns the result
 * as a JSON object, or an event response when the result is null or an error occurs.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades.WSH.CobrosYPagos;
using Fenberel.Wrapper.Negocio.WSH;
using Fenberel.Wrapper.Negocio.WSH.CobrosYPagos;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog.Events;
using System;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.WSH
{
    public class CobrosYPagosController : ControllerGenerica
    {
        Logueo _logueo;
        string ServiceName = "ObtenerCobrosYPagos";
        public CobrosYPagosController()
        {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.ObtenerTablasStarWare);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }


        /// <summary>
        /// *******ObtenerCobrosYPagos*********
        /// </summary>
        /// <returns></returns>
        [Route("api/WSH/ObtenerCobrosYPagos")]
        [HttpGet]
        public dynamic  ObtenerCobrosYPagos(string IdPersona)
        {
            IdPersona = idPersona;
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Inicio " + ServiceName), LogEventLevel.Information);
            dynamic json;
            try
            {
                // Exact, case-sensitive name match, unlike the upper-cased match in the base
                // class; a missing entry yields null.
                CobrosYPagosNegocio _negocio = new CobrosYPagosNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);
                string _result = JsonConvert.SerializeObject(_negocio.ObtenerCobrosYPagos(IdPersona));
                // Serializing a null result produces the text null, which is caught here and
                // answered with a ResultadoOKNoInformado event.
                if (_result == null || _result == "null")
                {
                    json = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new CobrosYPagosResponse(new Entidades.Evento(TipoEventoEnum.ResultadoOKNoInformado))));
                }
                else
                {
                    // JObject.Parse accepts only a JSON object; an array or a scalar throws and
                    // ends in the catch below.
                    json = Newtonsoft.Json.Linq.JObject.Parse(_result.ToString());
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), LogEventLevel.Error);
                // Failures are answered with an ErrorInterno event in the body rather than an HTTP
                // error status.
                json = Newtonsoft.Json.Linq.JObject.Parse(JsonConvert.SerializeObject(new CobrosYPagosResponse(new Entidades.Evento(TipoEventoEnum.ErrorInterno))));
            }
            finally
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Fin " + ServiceName), LogEventLevel.Information);
            }
            return json;
        }
    }
}
