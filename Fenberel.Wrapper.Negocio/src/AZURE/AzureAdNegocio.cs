/*
 * Requests an access token and then posts an invitation with it, using URLs, tenant and group
 * values taken from an AzureAdRequest. GenerarInvitacion calls ObtenerToken first and hands its
 * token to EnviarInvitacion, which reads the new user's id from invitedUser.id; AgregarAGrupo
 * posts an @odata.id reference for a user id to a members URL. Both the logger and the request
 * come from the constructor and are used by every method without null checks. Each method logs the
 * URL, the body and the response, and on any exception logs an error and rethrows the same
 * exception.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Core.Services.AZURE;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.AzureAd.Request;
using Fenberel.Wrapper.Entidades.AzureAd.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;

namespace Fenberel.Wrapper.Negocio.AZURE
{
    public class AzureAdNegocio : AzureRepository
    {
        /// <summary>
        /// Shared by every method; each call writes through it without checking for null.
        /// </summary>
        private DataLogInterno _loggerServices = null;
        /// <summary>
        /// Supplies every URL template, the tenant and group id, and the data the request objects
        /// are built from.
        /// </summary>
        private AzureAdRequest _request = null;

        public AzureAdNegocio(DataLogInterno loggerServices, AzureAdRequest request)
        {
            this._loggerServices = loggerServices;
            this._request = request;
        }

        /// <summary>
        /// The order matters: the invitation call needs the token obtained first. The returned user
        /// id stays in a local variable.
        /// </summary>
        public void GenerarInvitacion()
        {
            string token = ObtenerToken();
            string idUsuario = EnviarInvitacion(token);
        }

        private string ObtenerToken()
        {
            string token = string.Empty;
            try
            {
                #region Datos Request

                // azureLoginUrl is a format string whose {0} placeholder is replaced by the
                // tenant.
                string loginUrl = string.Format(CultureInfo.InvariantCulture, this._request.azureLoginUrl, this._request.tenant);
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get(loginUrl, TipoLog.LogServicio));

                var tokenRequest = new GetTokenRequest(this._request);
                string body = tokenRequest.GetEncodedBody();

                // A fixed note is logged here, not the encoded token request body.
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Cuerpo de solicitud de token omitido.", TipoLog.LogResSoapComplet));

                #endregion

                #region Ejecucion Request

                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                // The token call passes an empty token and sends a form-urlencoded body.
                JObject datosJson = JObject.Parse(this.EjecutarSolicitud(loginUrl, body, "", HttpMethod.Post, "application/x-www-form-urlencoded"));
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Finalicé la invocación al servicio"));
                // The clone lets access_token be removed for logging while datosJson still holds
                // it for the read below.
                JObject datosLog = (JObject)datosJson.DeepClone();
                datosLog.Remove("access_token");
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get(JsonConvert.SerializeObject(datosLog), TipoLog.LogResSoapOrigen));

                #endregion

                #region Mapeo Response
                // If access_token is absent, the indexer yields null and ToString throws; the
                // catch logs that and rethrows.
                token = datosJson["access_token"].ToString();
                return token;
                #endregion
            }
            catch (Exception e)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Ocurrió un error en ObtenerToken para Invitacion de Azure Ad", TipoLog.LogError),Serilog.Events.LogEventLevel.Error);
                // The error log entry carries only a message, not the exception; the caller
                // receives the exception unchanged.
                throw e;
            }
        }

        private string EnviarInvitacion(string token)
        {
            string _id = string.Empty;
            try
            {
                #region Datos Request

                string loginUrl = this._request.azureInviteUrl;
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get(loginUrl, TipoLog.LogServicio));

                var tokenRequest = new InvitationRequest(this._request);
                // Unlike the token body, this serialized invitation is logged in full.
                string body = JsonConvert.SerializeObject(tokenRequest);

                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get(body, TipoLog.LogResSoapComplet));

                #endregion

                #region Ejecucion Request

                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                // This call passes the token obtained earlier and sends a JSON body.
                JObject datosJson = JObject.Parse(this.EjecutarSolicitud(loginUrl, body, token, HttpMethod.Post, "application/json"));
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Finalicé la invocación al servicio"));
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get(JsonConvert.SerializeObject(datosJson), TipoLog.LogResSoapOrigen));

                #endregion

                #region Mapeo Response
                // Requires the nested invitedUser.id; if either level is missing, an exception is
                // thrown and handled by the catch.
                _id = datosJson["invitedUser"]["id"].ToString();
                return _id;
                #endregion
            }
            catch (Exception e)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Ocurrió un error en EnviarInvitacion para Invitacion de Azure Ad", TipoLog.LogError), Serilog.Events.LogEventLevel.Error);
                throw e;
            }
        }

        private void AgregarAGrupo(string idUsuario, string token)
        {
            try
            {
                #region Datos Request

                // azureMembersUrl is a format string whose {0} placeholder is replaced by the
                // group id.
                string loginUrl = string.Format(CultureInfo.InvariantCulture, this._request.azureMembersUrl, this._request.groupId);
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get(loginUrl, TipoLog.LogServicio));

                // The JSON body is built by concatenation. For example, if idUsuario is "abc" and
                // azureUserUrl ends in "users/{0}", the body becomes {"@odata.id":
                // "...users/abc"}.
                var tokenRequest = "{\"@odata.id\": \"" + string.Format(CultureInfo.InvariantCulture, this._request.azureUserUrl, idUsuario) + "\"}";
                string body = tokenRequest;

                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get(body, TipoLog.LogResSoapComplet));

                #endregion

                #region Ejecucion Request

                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                // The reply must be parseable JSON; it is only logged, and the method returns
                // nothing.
                JObject datosJson = JObject.Parse(this.EjecutarSolicitud(loginUrl, body, token, HttpMethod.Post, "application/json"));
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Finalicé la invocación al servicio"));
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get(JsonConvert.SerializeObject(datosJson), TipoLog.LogResSoapOrigen));

                #endregion
                
                return;
            }
            catch (Exception e)
            {
                _loggerServices.SetDataLog(_loggerServices.objLogueo.Get("Ocurrió un error en AgregarAGrupo para Invitacion de Azure Ad", TipoLog.LogError), Serilog.Events.LogEventLevel.Error);
                throw e;
            }
        }
    }
}
