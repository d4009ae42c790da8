/*
 * Serves a GET that returns credit-card movements from one of two back ends. When both dates are
 * given, it asks the BUS business class for movements of the zero-padded account in that range.
 * Otherwise it asks the POM business class for the card's profile, using a token for the person
 * and the numeric card type. Every failure path (an empty POM reply, a POM reply that fails
 * validation, or an exception) returns a MovimientosTarjeta carrying an event code and the current
 * log message id instead of a bare message.
 */
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.BUS;
using Fenberel.Wrapper.Negocio.BUS.Tarjetas;
using Fenberel.Wrapper.Negocio.POM;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;

namespace Fenberel.Wrapper.API.Controllers.BUS.Tarjetas
{
    public class TarjetasMovimientosBUSController : ControllerGenerica
    {
        Logueo _logueo;

        private string ServiceName = "ListarMovimientosTarjetaCredito";
        public TarjetasMovimientosBUSController()
        {
            //agregado para logs
            _loggerServices.objLogueo.setOrigen(OrigenExterno.WebSite);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        [System.Web.Http.Route("api/Tenencias/TarjetasMovimientosXFecha")]
        [System.Web.Http.HttpGet]
        public Object TarjetasMovimientosXFecha(string IdPersona, string NroCuenta, string NroTarjeta, string Tipo, string FechaDesde, string FechaHasta)
        {
            IdPersona = idPersona;
            dynamic rta = null;
            _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Inicio " + ServiceName));
            try
            {
                _loggerServices.IdHost = IdPersona;
                PrecargarHeader(IdPersona, false);

                // Both dates must be non-empty for the BUS path; if either is null or empty, the
                // POM path is taken and the dates are ignored.
                if (!string.IsNullOrEmpty(FechaDesde) && !string.IsNullOrEmpty(FechaHasta))
                {
                    var _configuracion = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);
                    Fenberel.Wrapper.Negocio.BUS.Tarjetas.TenenciaTarjetasNegocio business = new Fenberel.Wrapper.Negocio.BUS.Tarjetas.TenenciaTarjetasNegocio(_configuracion, _loggerServices);

                    string json;
                    // Account numbers shorter than ten characters are zero-padded, e.g. "4567"
                    // becomes "0000004567"; a null NroCuenta throws and ends in the error branch.
                    json = JsonConvert.SerializeObject(business.ListarMovimientosTarjetaCredito(_header, NroCuenta.PadLeft(10, '0'), FechaDesde, FechaHasta));
                    rta = JObject.Parse(json);
                }
                else
                {
                    var POMBusiness = new Fenberel.Wrapper.Negocio.POM.TenenciaTarjetasNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == "Tenencias Tarjetas 2"), _loggerServices, TiposTarjetaEnum.Todos);

                    string POMresponse;
                    // Tipo must parse as an integer, and a non-numeric value throws and is caught;
                    // the integer is cast to TiposTarjetaEnum without checking that it names a
                    // defined member.
                    POMresponse = JsonConvert.SerializeObject(POMBusiness.GetCardsProfile(ObtenerToken(IdPersona, null), NroTarjeta, (TiposTarjetaEnum)(Enum.ToObject(typeof(TiposTarjetaEnum), Convert.ToInt32(Tipo)))));

                    // Json.NET writes a null reply as the text "null", so both forms mean the POM
                    // call returned nothing.
                    if (POMresponse == null || POMresponse == "null")
                        rta = JObject.Parse(JsonConvert.SerializeObject(new MovimientosTarjeta(new Evento(TipoEventoEnum.WrapperCommunicationFailed), new Guid(_loggerServices.objLogueo.MessageId))));
                    else
                    {
                        rta = JObject.Parse(POMresponse.ToString());
                        if (!Funciones.ValidarResponsePOM(rta))
                            rta = JObject.Parse(JsonConvert.SerializeObject(new MovimientosTarjeta(new Evento(TipoEventoEnum.ErrorResponsePOM), new Guid(_loggerServices.objLogueo.MessageId))));
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                rta = JObject.Parse(JsonConvert.SerializeObject(new MovimientosTarjeta(new Evento(TipoEventoEnum.WrapperCommunicationFailed), new Guid(_loggerServices.objLogueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Fin " + ServiceName));
            }

            return rta;
        }
    }
}
