/*
 * Gets a token from the POM service and returns its parsed data. ObtenerToken chooses by TipoToken
 * between a create and a refresh request, builds the JSON body with one of the private builders,
 * sends it through the inherited Ejecutar, and takes the first entry of the "dataTokenResponse"
 * section of the reply. The optional DataLogInterno field is used by every method for internal
 * logging. Errors while building or sending the request are wrapped and rethrown. Errors while
 * parsing the reply are swallowed, and an empty TokenResponse is returned.
 */
#region

using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Domain.POM;
using Fenberel.Core.Helpers;
using Fenberel.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Log;
using Newtonsoft.Json;
using Serilog.Events;
using System;
using System.Collections.Generic;

#endregion

namespace Fenberel.Wrapper.Negocio.POM
{
    public class TokenNegocio : POMBaseRepository
    {
        #region Atributos

        /// <summary>
        /// Shared by all methods for logging. Every use goes through the null-conditional operator,
        /// which skips the whole call, including evaluation of its arguments, when this is null.
        /// </summary>
        private DataLogInterno DataLogInterno;

        #endregion

        #region Constructores

        /// <summary>
        /// Constructor de TokenNegocio
        /// </summary>
        /// <param name="configuracion"></param>
        public TokenNegocio(ConfiguracionAmbiente configuracion)
        {
            // This constructor leaves DataLogInterno null, so ObtenerToken writes no internal log.
            base.Ambiente = configuracion;
        }

        /// <summary>
        /// Constructor de TokenNegocio
        /// </summary>
        /// <param name="configuracion"></param>
        /// <param name="_DataLogInterno"></param>
        public TokenNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            /* Seteo Configuración */
            base.Ambiente = configuracion;

            /* Seteo Datos Internos de Log*/
            this.DataLogInterno = _DataLogInterno;
            // _DataLogInterno must not be null, because its Servicio is assigned directly; every
            // later log entry then carries the configured service URL.
            DataLogInterno.Servicio = configuracion.URL;
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Método que llama al Servicio POM, te obtiene el Token y retorna el Token desarmado.
        /// </summary>
        /// <param name="id_host"></param>
        /// <param name="legajo"></param>
        /// <param name="tipoToken"></param>
        /// <returns></returns>
        public TokenResponse ObtenerToken(string id_host, string legajo, TipoToken tipoToken = TipoToken.Create, string refreshToken = "")
        {
            // Stays the default, empty instance unless parsing finds at least one entry, so
            // callers receive an object rather than null on failure.
            TokenResponse tokenResponse = new TokenResponse();
            string requestToken = string.Empty;
            string JsonToken = string.Empty;

            /* Arma Request según tipo de Token a generar */
            if (tipoToken == TipoToken.Create)
            {
                // Only TipoToken.Create takes this path; any other value builds a refresh request,
                // which ignores legajo and uses refreshToken.
                requestToken = CrearRequestAccesToken(id_host, legajo);
            }
            else
            {
                requestToken = CrearRequestRefreshToken(id_host, refreshToken);
            }

            /* Invoca al Servicio */
            if (tipoToken == TipoToken.Create)
            {
                // These calls sit outside the try below, so their wrapped exceptions propagate to
                // the caller instead of producing an empty result.
                JsonToken = CreateToken(requestToken);
            }
            else
            {
                JsonToken = RefreshToken(requestToken);
            }

            /* Deserializacion*/
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response Token POM"), LogEventLevel.Information, null);

                if (JsonToken.IndexOf("Full authentication") > 0)
                {
                    var objTokenResponseError = JsonConvert.DeserializeObject<TokenError>(JsonToken);
                }

                // Newtonsoft parses the text into a generic token, and ToString writes it back as
                // JSON for Funciones.ObtenerSeccion. A null or empty response makes this chain
                // throw, and so does a section that cannot be cast to List<TokenResponse>; the
                // empty catch absorbs both.
                var JsonTokenObjResposne = JsonConvert.DeserializeObject(JsonToken);

                var JsonTokenString = JsonTokenObjResposne.ToString();
                var lstTokenResponse =
                    (List<TokenResponse>)Funciones.ObtenerSeccion(JsonTokenString.ToString(), "dataTokenResponse");

                // Only the first element is used. A null or empty list leaves the default
                // TokenResponse in place.
                if (lstTokenResponse != null && lstTokenResponse.Count > 0)
                    tokenResponse = lstTokenResponse[0];
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs whether or not parsing succeeded, so the log always records the end of
                // deserialization.
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la deserializar el response Token POM"), LogEventLevel.Information, null);
            }

            return tokenResponse;
        }

        #endregion

        #region Propiedades

        /// <summary>
        /// Método que arma Request de Create Token.
        /// </summary>
        /// <param name="id_host"></param>
        /// <param name="legajo"></param>
        /// <returns></returns>
        private string CrearRequestAccesToken(string id_host, string legajo)
        {
            TokenBody tokenBody = new TokenBody();
            string requestToken = string.Empty;

            try
            {
                /* Seteo Request */
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio de armado de request de Token POM"), LogEventLevel.Information, null);
                // The create request always uses the fixed grant type "password".
                tokenBody.grant_type = "password";
                // client_id comes from configuration; if the key is absent, it defaults to an
                // empty string.
                tokenBody.client_id = Configuracion.Obtener("client_id", string.Empty);
                tokenBody.id_host = id_host;
                tokenBody.legajo = legajo.IndexOf("\\") > 0 ? legajo.Split('\\')[1] : legajo;
                requestToken = JsonConvert.SerializeObject(tokenBody);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin de armado de request de Token POM"), LogEventLevel.Information, null);
                // The full serialized create request is logged as a system request, including
                // client_id, id_host and the trimmed legajo.
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(requestToken, TipoLog.RequestSistema),
                    LogEventLevel.Information, null);
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException.
                throw new Exception("Error al intentar crear CrearRequestAccesToken", ex);
            }

            return requestToken;
        }

        /// <summary>
        /// Método que arma Request de Create RefreshToken.
        /// </summary>
        /// <param name="refreshToken"></param>
        /// <returns></returns>
        private string CrearRequestRefreshToken(string id_host, string refreshToken)
        {
            // The body carries only client_id and refresh_token; the id_host argument is not
            // placed in it.
            TokenRefreshBody tokenBody = new TokenRefreshBody();
            string requestToken = string.Empty;

            try
            {
                /* Seteo Request */
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio de armado de request de Refresh Token POM"), LogEventLevel.Information, null);
                tokenBody.client_id = Configuracion.Obtener("client_id", string.Empty);
                tokenBody.refresh_token = refreshToken;
                requestToken = JsonConvert.SerializeObject(tokenBody);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin de armado de request de Refresh Token POM"), LogEventLevel.Information, null);
                // A separate copy with the refresh token replaced by "****" is serialized for the
                // log, so the real token never reaches the log. The actual request keeps it.
                string requestTokenLog = JsonConvert.SerializeObject(new TokenRefreshBody { client_id = tokenBody.client_id, refresh_token = "****" });
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(requestTokenLog, TipoLog.RequestSistema),
                    LogEventLevel.Information, null);
            }
            catch (Exception ex)
            {
                // The original exception is kept as InnerException.
                throw new Exception("Error al intentar crear CrearRequestRefreshToken", ex);
            }

            return requestToken;
        }

        /// <summary>
        /// Metodo para Invocar al Servicio CreateToken
        /// </summary>
        /// <param name="requestToken"></param>
        /// <returns></returns>
        private string CreateToken(string requestToken)
        {
            string responseCreateToken = string.Empty;

            /* Invocacion del Servicio */
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio CreateToken POM"), LogEventLevel.Information, null);
                // Logs the target URL from the configured environment rather than the request
                // body, which the builder has already logged.
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(base.Ambiente.URL, TipoLog.RequestWrapper),
                    LogEventLevel.Information, null);
                // Ejecutar in the base repository performs the call against Ambiente. The response
                // body is not logged; only a fixed notice is.
                responseCreateToken = base.Ejecutar(requestToken);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Response de CreateToken POM recibido (contenido omitido)", TipoLog.ResponseSistema),
                    LogEventLevel.Information, null);
            }
            catch (Exception ex)
            {
                // Any failure in Ejecutar or in logging is wrapped, and the finally block still
                // records the end of the call.
                throw new Exception("Error en la invocación al servicio CreateToken POM", ex);
            }
            finally
            {
                DataLogInterno?.SetDataLog(
                    DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio CreateToken POM"),
                    LogEventLevel.Information, null);
            }

            // Returned raw; ObtenerToken does the parsing and treats an empty string as a failed
            // parse.
            return responseCreateToken;
        }

        /// <summary>
        /// Método para Servicio de refrescar Token
        /// </summary>
        /// <param name="requestToken"></param>
        /// <returns></returns>
        private string RefreshToken(string requestToken)
        {
            string responseTokenRefresh = string.Empty;

            /* Invocacion del Servicio */
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio RefreshToken POM"), LogEventLevel.Information, null);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(base.Ambiente.URL, TipoLog.RequestWrapper),
                    LogEventLevel.Information, null);
                // Uses the same Ejecutar and URL as CreateToken; only the request body and the log
                // texts differ.
                responseTokenRefresh = base.Ejecutar(requestToken);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Response de RefreshToken POM recibido (contenido omitido)", TipoLog.ResponseSistema),
                    LogEventLevel.Information, null);
            }
            catch (Exception ex)
            {
                throw new Exception("Error en la invocación al servicio RefreshToken POM", ex);
            }
            finally
            {
                DataLogInterno?.SetDataLog(
                    DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio RefreshToken POM"),
                    LogEventLevel.Information, null);
            }

            // Returned raw for ObtenerToken to parse, as with CreateToken.
            return responseTokenRefresh;
        }

        #endregion
    }
}
