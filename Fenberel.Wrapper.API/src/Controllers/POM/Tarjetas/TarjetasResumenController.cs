/*
 * Handles GET api/Tenencias/TarjetasResumen: it logs the start, loads the configuration entry
 * named by ServiceName, asks TenenciaTarjetasNegocio, built for the Consolidado card type, for the
 * card summary behind the caller's token, and returns it serialized and re-parsed as a JObject. An
 * empty result gives a TenenciaTarjeta with a NoEncontrado event; any exception is logged and
 * gives one with a Servicio event, both tagged with the log MessageId.
 */
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.POM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.POM.Tarjetas
{
    public class TarjetasResumenController : ControllerGenerica
    {
        private Logueo _logueo;
        private string ServiceName = "Tenencias Tarjetas 1";

        public TarjetasResumenController()
            : base()
        {
            _logueo = (Logueo)_loggerServices.objLogueo;
            _logueo.setOrigen(OrigenExterno.POM);
        }


        [HttpGet, Route("api/Tenencias/TarjetasResumen")]
        public dynamic TarjetasResumen(string IdPersona)
        {
            object result = null;
            // The inherited idPersona replaces the bound parameter before it is used for logging
            // and the token lookup.
            IdPersona = idPersona;
            _loggerServices.SetDataLog(_logueo.Get("Inicio " + ServiceName), Serilog.Events.LogEventLevel.Information);

            try
            {
                _loggerServices.IdHost = IdPersona;
                var get = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);
                TenenciaTarjetasNegocio tenenciasNegocio = new TenenciaTarjetasNegocio(get, _loggerServices, TiposTarjetaEnum.Consolidado);

                var response = JsonConvert.SerializeObject(tenenciasNegocio.GetCardsSummary(ObtenerToken(IdPersona)));
                // SerializeObject renders a null summary as the text "null", so that string is
                // treated as not found alongside a true null.
                if (response == null || response == "null")
                    result = JObject.Parse(JsonConvert.SerializeObject(new Entidades.Tenencias.Tarjetas.TenenciaTarjeta(new Entidades.Evento(TipoEventoEnum.NoEncontrado), new Guid(_logueo.MessageId))));
                else
                    result = JObject.Parse(response.ToString());
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                result = JObject.Parse(JsonConvert.SerializeObject(new Entidades.Tenencias.Tarjetas.TenenciaTarjeta(new Entidades.Evento(TipoEventoEnum.Servicio), new Guid(_logueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get("Fin " + ServiceName), Serilog.Events.LogEventLevel.Information);
            }
            return result;
        }
    }
}
