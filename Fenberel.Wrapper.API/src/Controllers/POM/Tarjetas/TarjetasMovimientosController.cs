/*
 * Handles GET api/Tenencias/TarjetasMovimientos: it logs the start, loads the configuration entry
 * named by ServiceName, and asks TenenciaTarjetasNegocio for the profile of card NroTarjeta using
 * the caller's token and the card type parsed from Tipo. A found profile is serialized and
 * returned as a JObject; a null profile yields a MovimientosTarjeta with a NoEncontrado event, and
 * any exception yields one with a Servicio event, both tagged with the log MessageId.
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
    public class TarjetasMovimientosController : ControllerGenerica
    {
        private Logueo _logueo;
        private string ServiceName = "Tenencias Tarjetas 2";

        public TarjetasMovimientosController()
            : base()
        {
            _logueo = (Logueo)_loggerServices.objLogueo;
            _logueo.setOrigen(OrigenExterno.POM);
        }


        [HttpGet, Route("api/Tenencias/TarjetasMovimientos")]
        public dynamic TarjetasMovimientos(string IdPersona,string NroTarjeta,string Tipo)
        {
            object result = null;
            IdPersona = idPersona;
            _loggerServices.SetDataLog(_logueo.Get("Inicio " + ServiceName), Serilog.Events.LogEventLevel.Information);

            try
            {
                _loggerServices.IdHost = IdPersona;
                var get = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);
                TenenciaTarjetasNegocio tenenciasNegocio = new TenenciaTarjetasNegocio(get, _loggerServices, TiposTarjetaEnum.Consolidado);

                // Tipo goes through Convert.ToInt32, so "2" becomes type value 2, a null string
                // becomes 0, and non-numeric text throws into the catch below; Enum.ToObject also
                // accepts integers that match no named member.
                var perfil = tenenciasNegocio.GetCardsProfile(ObtenerToken(IdPersona), NroTarjeta, (TiposTarjetaEnum)Enum.ToObject(typeof(TiposTarjetaEnum), Convert.ToInt32(Tipo)));
                // A null profile is kept null here because SerializeObject would otherwise return
                // the text "null" and the not-found branch would be skipped.
                var response = perfil == null ? null : JsonConvert.SerializeObject(perfil);
                if (response == null)
                    result = JObject.Parse(JsonConvert.SerializeObject(new Entidades.Tenencias.MovimientosTarjeta.MovimientosTarjeta(new Entidades.Evento(TipoEventoEnum.NoEncontrado), new Guid(_logueo.MessageId))));
                else
                    result = JObject.Parse(response.ToString());
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                result = JObject.Parse(JsonConvert.SerializeObject(new Entidades.Tenencias.MovimientosTarjeta.MovimientosTarjeta(new Entidades.Evento(TipoEventoEnum.Servicio), new Guid(_logueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get("Fin " + ServiceName), Serilog.Events.LogEventLevel.Information);
            }
            return result;
        }
    }
}
