/*
 * Handles GET api/TenenciasResumen: it logs the start, picks the configuration entry whose Nombre
 * equals ServiceName, has TenenciasNegocio fetch packages for the caller's token and the Estado
 * filter, and returns that result serialized and re-parsed as a JObject. Any exception is logged
 * and turned into a Tenencias object carrying a Servicio event and the log MessageId, and the
 * finally block logs the end on both paths.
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

namespace Fenberel.Wrapper.API.Controllers.POM.Producto
{
	public class TenenciasController : ControllerGenerica
	{
        private Logueo _logueo;
        /// <summary>
        /// Serves both as log text and as the configuration lookup key, so changing it changes
        /// which settings are read.
        /// </summary>
        private string ServiceName = "Tenencias 1";

        public TenenciasController()
            : base()
        {
           _logueo = (Logueo)_loggerServices.objLogueo;
            _logueo.setOrigen(OrigenExterno.POM);

        }


        [HttpGet, Route("api/TenenciasResumen")]
        public dynamic TenenciasResumen(string IdPersona, string Estado)
        {
            object result = null;
            // The query-string value is replaced by the inherited idPersona, which then feeds the
            // log host id and the token lookup.
            IdPersona = idPersona;
            _loggerServices.SetDataLog(_logueo.Get("Inicio " + ServiceName), Serilog.Events.LogEventLevel.Information);

            try
            {
                _loggerServices.IdHost = IdPersona;
                var get = ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName);
                TenenciasNegocio tenenciasNegocio = new TenenciasNegocio(get, _loggerServices);

                var reponse = JsonConvert.SerializeObject(tenenciasNegocio.GetPackages(ObtenerToken(IdPersona), Estado));

                if (reponse == null)
                    result = JObject.Parse(JsonConvert.SerializeObject(new Entidades.Tenencias.Productos.Tenencias(new Entidades.Evento(TipoEventoEnum.NoEncontrado), new Guid(_logueo.MessageId))));
                else
                    result = JObject.Parse(reponse.ToString());
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(_logueo.Get("Error en " + ServiceName + ". Excepción: " + ex, TipoLog.Error), Serilog.Events.LogEventLevel.Error);
                result = JObject.Parse(JsonConvert.SerializeObject(new Entidades.Tenencias.Productos.Tenencias(new Entidades.Evento(TipoEventoEnum.Servicio), new Guid(_logueo.MessageId))));
            }
            finally
            {
                _loggerServices.SetDataLog(_logueo.Get("Fin " + ServiceName), Serilog.Events.LogEventLevel.Information);
            }

            return result;

        }
    }
}
