/*
 * Exposes a POST endpoint that hands the posted AzureAdRequest to AzureAdNegocio to generate and
 * send an invitation. On success it returns a default AzureAdResponse as a JObject. On any
 * exception it logs the details and returns an AzureAdResponse built from the exception. Inicio
 * and Fin entries bracket each call.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.API.Configuraciones.Utils;
using Fenberel.Wrapper.Entidades.AzureAd.Request;
using Fenberel.Wrapper.Entidades.AzureAd.Response;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.AZURE;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.AZURE
{
    /// <summary>
    /// Clase que expone servicios de Azure AD
    /// </summary>
    public class AzureAdController : ControllerGenerica
    {
        private string ServiceName = "InvitacionAzureAd";

        /// <summary>
        /// Genera y envia la invitacion al email del colaborador
        /// </summary>
        [Route("api/AzureAd/EnviarInvitacion")]
        [HttpPost]
        public dynamic EnviarInvitacion([FromBody] AzureAdRequest request)
        {
            // There is no constructor here, so objLogueo is cast to Logueo at each log call.
            this._loggerServices.SetDataLog(((Logueo)this._loggerServices.objLogueo).Get("Inicio " + this.ServiceName), TipoErrorLog.INFO);

            try
            {
                AzureAdNegocio negocio = new AzureAdNegocio(this._loggerServices, request);
                // Anything GenerarInvitacion returns is ignored; only an exception changes the
                // response.
                negocio.GenerarInvitacion();

                AzureAdResponse response = new AzureAdResponse();

                return JObject.Parse(JsonConvert.SerializeObject(response));
            }
            catch (Exception ex)
            {
                this._loggerServices.SetDataLog(((Logueo)this._loggerServices.objLogueo).Get("Error en " + this.ServiceName + ". Excepción: " + ex.ToString(), TipoLog.Error), TipoErrorLog.ERROR);

                // The exception itself is passed to the response, so the caller receives whatever
                // AzureAdResponse takes from it.
                AzureAdResponse response = new AzureAdResponse(ex);

                return JObject.Parse(JsonConvert.SerializeObject(response));
            }
            finally
            {
                this._loggerServices.SetDataLog(((Logueo)this._loggerServices.objLogueo).Get("Fin " + this.ServiceName), TipoErrorLog.INFO);
            }

        }
    }
}
