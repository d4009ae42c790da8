/*
 * Serves the environment configuration held by the base controller as JSON. It also lets callers
 * drop the cached configuration list stored under the key CONFIGURACION, but only when the request
 * host looks like a desa, inte or homo environment.
 */
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.API.Configuraciones.Utils;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.Admin
{
    /// <summary>
    /// Controller utilizado para obtener la informacion de configuracion de ambiente
    /// </summary>
    public class AmbienteController : ControllerGenerica
    {
        private Logueo _logueo;

        public AmbienteController()
        {
            // Log entries from this controller carry the OTRO origin.
            this._loggerServices.objLogueo.setOrigen(OrigenExterno.OTRO);

            this._logueo = (Logueo)this._loggerServices.objLogueo;
        }

        [HttpGet]
        [Route("api/ObtenerConfiguracionDeAmbiente")]
        public string ObtenerConfiguracionDeAmbiente()
        {
            try
            {
                // On failure the caller gets only {"Message":"Error en
                // ObtenerConfiguracionDeAmbiente"}.
                return JsonConvert.SerializeObject(this.ConfiguracionAmbiente);
            }
            catch (Exception ex)
            {
                return JsonConvert.SerializeObject(new { Message = "Error en ObtenerConfiguracionDeAmbiente" });
            }

        }

        [HttpPost]
        [Route("api/RestearConfiguracionDeAmbiente")]
        public void RestearConfiguracionDeAmbiente()
        {
            string ServiceName = "RestearConfiguracionDeAmbiente";

            this._loggerServices.SetDataLog(this._logueo.Get("Inicio " + ServiceName), TipoErrorLog.INFO);

            string Url = System.Web.HttpContext.Current.Request.Url.Host;

            this._loggerServices.SetDataLog(this._logueo.Get("Url Host: " + Url), TipoErrorLog.INFO);

            // This is a lowercased substring test, so a host such as WEB-DESA-01 becomes
            // web-desa-01 and passes. Any other host leaves the cache untouched and gets an empty
            // response.
            if (Url.ToLower().Contains("desa") || Url.ToLower().Contains("inte") || Url.ToLower().Contains("homo"))
            {
                // Removal happens only after this check finds an entry, so a missing entry leads
                // to neither a log line nor a removal.
                if (Caching.ExisteCache<System.Collections.Generic.List<Core.Domain.ConfiguracionAmbiente>>("CONFIGURACION"))
                {
                    this._loggerServices.SetDataLog(this._logueo.Get("Existe configuracion ambiente en cache. Se va a remover"), TipoErrorLog.INFO);

                    Caching.Remover<System.Collections.Generic.List<Core.Domain.ConfiguracionAmbiente>>("CONFIGURACION");
                }
            }
        }
    }
}
