/*
 * Base for the API controllers. On construction it loads the environment configuration list,
 * creates a logger for the instance and sets up a placeholder CRM user, and derived actions then
 * read these fields. Token handling runs PrecagarToken, then TokenExiste, then a TokenNegocio
 * request, then PersistenciaDeTokens, which caches an access entry and a refresh entry for each
 * id_host. Header handling runs PrecargarHeader, then HeaderExiste, then PersistenciaDeHeader,
 * which builds a bus request header from configuration and the current request and caches it.
 * Cache keys come from the SessionId, AccesToken and RefreshToken templates, whose placeholders
 * are filled with string Replace.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Domain.POM;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.CRM;
using Fenberel.Wrapper.Negocio.POM;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Query;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Http;

namespace Fenberel.Wrapper.API
{
    public abstract class ControllerGenerica : ApiController
    {
        public DataLogExterno _loggerExternoServices;
        public DataLogInterno _loggerServices;
        /// <summary>
        /// Token for the current call, taken from the cache by PrecagarToken or set by
        /// PersistenciaDeTokens when a new one is obtained.
        /// </summary>
        public TokenPOM tokenPOM;
        public UsuarioCRM usuarioCRM;
        /// <summary>
        /// Environment entries looked up by Nombre, filled from the cache key CONFIGURACION by
        /// CargarConfiguracionAmbiente during construction.
        /// </summary>
        public List<ConfiguracionAmbiente> ConfiguracionAmbiente;
        public string idPersona { get; set; }
        public Guid guidPersona { get; set; }

        /// <summary>
        /// Key template where {0} becomes the user's legajo and {1} the id_host: with client
        /// address C, legajo A1 and host H2 it gives Session_C_A1_H2, or Session_C_A1 when _{1} is
        /// removed. These initializers read HttpContext.Current, so an instance can only be built
        /// during a request.
        /// </summary>
        public string SessionId { get; set; } = "Session_" + HttpContext.Current.Request.UserHostAddress.ToString() + "_" + "{0}_{1}";
        public string MSCRMCallerID = Guid.NewGuid().ToString();
        /// <summary>
        /// {0} becomes the id_host, so there is one access-token entry and one refresh-token entry
        /// for each client address and host.
        /// </summary>
        public string AccesToken { get; set; } = "AccesToken_" + HttpContext.Current.Request.UserHostAddress.ToString() + "_" + "{0}";
        public string RefreshToken { get; set; } = "RefreshToken_" + HttpContext.Current.Request.UserHostAddress.ToString() + "_" + "{0}";
        /// <summary>
        /// Nombre of the ConfiguracionAmbiente entry used for token requests; PrecagarToken
        /// switches it to the refresh entry and back.
        /// </summary>
        public string _nombreConfiguracionAmbienteParaToken = "ObtenerToken Pom";

        /// <summary>
        /// Makes tokenPOM hold a token for id_host. A cached access token is used as it is.
        /// Otherwise a cached refresh entry is sent through the refresh configuration. Otherwise a
        /// new access token is requested. Both request paths cache both entries again, and both
        /// need ConfiguracionAmbiente and usuarioCRM.domainname to be set.
        /// </summary>
        protected internal virtual void PrecagarToken(string id_host)
        {
            if (TokenExiste(id_host))
            {
                tokenPOM = Caching.Obtener<TokenPOM>(AccesToken.Replace("{0}", id_host));
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get(string.Format("AccesToken {0} existente en Cache.", AccesToken.Replace("{0}", id_host))), LogEventLevel.Information);
            }
            else
            {
                if (TokenExiste(id_host, TipoToken.RefreshToken))
                {
                    // The refresh entry keeps the refresh token in its access_token property (see
                    // PersistenciaDeTokens), so tokenPOM.access_token passed below is the refresh
                    // token.
                    tokenPOM = Caching.Obtener<TokenPOM>(RefreshToken.Replace("{0}", id_host));
                    _nombreConfiguracionAmbienteParaToken = "ObtenerTokenRefresh Pom";
                    // Names are compared upper-cased, so case differences do not matter; Find
                    // returns null when no entry matches.
                    ConfiguracionAmbiente configAmbiente = ConfiguracionAmbiente.Find(a => a.Nombre.ToUpper() == _nombreConfiguracionAmbienteParaToken.ToUpper());
                    TokenNegocio _tokenNegocio = new TokenNegocio(configAmbiente, _loggerServices);
                    TokenResponse accessTokenRefreshed = _tokenNegocio.ObtenerToken(id_host, usuarioCRM.domainname.ToUpper(), TipoToken.RefreshToken, tokenPOM.access_token);
                    accessTokenRefreshed.id_host = id_host;
                    PersistenciaDeTokens(accessTokenRefreshed);
                }
                else
                {
                    // The field may still hold the refresh name from an earlier call on this
                    // instance, so it is set back here.
                    _nombreConfiguracionAmbienteParaToken = "ObtenerToken Pom";
                    ConfiguracionAmbiente configAmbiente = ConfiguracionAmbiente.Find(a => a.Nombre.ToUpper() == _nombreConfiguracionAmbienteParaToken.ToUpper());
                    TokenNegocio _tokenNegocio = new TokenNegocio(configAmbiente, _loggerServices);
                    TokenResponse accessTokenResponse = _tokenNegocio.ObtenerToken(id_host, usuarioCRM.domainname.ToUpper(), TipoToken.AccessToken, "");
                    // PersistenciaDeTokens builds both cache keys from id_host, so it has to be
                    // set on the response first.
                    accessTokenResponse.id_host = id_host;
                    PersistenciaDeTokens(accessTokenResponse);
                }
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get(string.Format("Persistencia de AccesToken [{0}] y RefreshToken [{1}] en Cache.", AccesToken.Replace("{0}", id_host), RefreshToken.Replace("{0}", id_host))), LogEventLevel.Information);
            }
        }

        /// <summary>
        /// Checks only the key of the requested type. Any cache exception counts as absent, which
        /// sends PrecagarToken down the request path.
        /// </summary>
        protected internal virtual bool TokenExiste(string id_host, TipoToken tipoToken = TipoToken.AccessToken)
        {
            try
            {
                if (tipoToken == TipoToken.AccessToken && Caching.ExisteCache<TokenPOM>(AccesToken.Replace("{0}", id_host)))
                {
                    return true;
                }
                if (tipoToken == TipoToken.RefreshToken && Caching.ExisteCache<TokenPOM>(RefreshToken.Replace("{0}", id_host)))
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Stores the access token under the AccesToken key with expires_in as its lifetime, and
        /// the refresh token under the RefreshToken key with refresh_expires_in. The refresh entry
        /// can therefore outlive the access entry and let PrecagarToken refresh instead of
        /// requesting a new token. Exceptions are swallowed.
        /// </summary>
        protected internal virtual void PersistenciaDeTokens(TokenResponse accessTokenResponse)
        {
            try
            {
                TokenPOM accessToken = new TokenPOM
                {
                    access_token = accessTokenResponse.access_token,
                    expires_in = accessTokenResponse.expires_in,
                    id_host = accessTokenResponse.id_host,
                    id_pom = accessTokenResponse.id_pom
                };
                // Assigned before caching, so the current call uses the new token even if the
                // cache write throws.
                tokenPOM = accessToken;
                Caching.Gestionar<TokenPOM>(AccesToken.Replace("{0}", accessTokenResponse.id_host), accessToken, accessToken.expires_in);

                TokenPOM refreshToken = new TokenPOM
                {
                    access_token = accessTokenResponse.refresh_token,
                    expires_in = accessTokenResponse.refresh_expires_in,
                    id_host = accessTokenResponse.id_host,
                    id_pom = accessTokenResponse.id_pom
                };
                Caching.Gestionar<TokenPOM>(RefreshToken.Replace("{0}", accessTokenResponse.id_host), refreshToken, accessTokenResponse.refresh_expires_in);
            }
            catch (Exception)
            {
            }
        }

        protected internal virtual string ObtenerToken(string id_host, string nombreConfiguracionAmbienteParaToken = null)
        {
            return "";
        }

        /// <summary>
        /// Header for bus requests, replaced by PrecargarHeader with the cached or newly built one.
        /// </summary>
        public EncabezadoBusRequest _header = new EncabezadoBusRequest();
        /// <summary>
        /// Cache lifetime for headers; the constructor overwrites it with the CacheSession setting,
        /// passing 180 as the default.
        /// </summary>
        public int _intTimeOutHeader = 180;

        /// <summary>
        /// Loads _header from the cache, or builds and caches it. With infoCliente the key includes
        /// id_host (Session_C_A1_H2). Without it the _{1} part is removed (Session_C_A1), so one
        /// header is shared across hosts for that user. Errors are logged and not thrown, which
        /// leaves _header as it was.
        /// </summary>
        protected internal virtual void PrecargarHeader(string id_host, bool infoCliente = false)
        {
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Inicio de PrecargarHeader."), LogEventLevel.Information);
            try
            {
                string key = String.Empty;
                if (infoCliente)
                {
                    key = (SessionId.Replace("{0}", usuarioCRM.legajo)).Replace("{1}", id_host);
                    if (HeaderExiste(key))
                    {
                        _header = Caching.Obtener<EncabezadoBusRequest>(key);
                    }
                    else
                    {
                        PersistenciaDeHeader(key, true);
                    }
                }
                else
                {
                    // Removing "_{1}" instead of just "{1}" keeps a trailing underscore out of the
                    // key.
                    key = (SessionId.Replace("{0}", usuarioCRM.legajo)).Replace("_" + "{1}", String.Empty);
                    if (HeaderExiste(key))
                    {
                        _header = Caching.Obtener<EncabezadoBusRequest>(key);
                    }
                    else
                    {
                        PersistenciaDeHeader(key, false);
                    }
                }
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en PrecargarHeader"), LogEventLevel.Error, ex);
            }
            finally
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Fin de PrecargarHeader."), LogEventLevel.Information);
            }
        }

        /// <summary>
        /// Cache errors are logged and reported as a miss, so the caller builds the header again.
        /// </summary>
        protected internal virtual bool HeaderExiste(string key)
        {
            try
            {
                if (Caching.ExisteCache<EncabezadoBusRequest>(key))
                {
                    _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get(string.Format("HeaderExiste [{0}] en cache.", key)), LogEventLevel.Information);
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en HeaderExiste"), LogEventLevel.Error, ex);
                return false;
            }
        }

        /// <summary>
        /// Builds a header from configuration keys, local machine data and the current request,
        /// then stores it in _header and in the cache under key. With infoCliente the first header
        /// is discarded and a new one is built without the IdProveedor values or Origen.Terminal,
        /// and the branch and cost-centre lookup runs again for it.
        /// </summary>
        protected internal virtual void PersistenciaDeHeader(string key, bool infoCliente = false)
        {
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get(string.Format("PersistenciaDeHeader en cache [{0}].", key)), LogEventLevel.Information);
            try
            {
                EncabezadoBusRequest _headerTemp = new EncabezadoBusRequest();
                // IdMensaje below reads the same IdOperacion schema key; the two ids get
                // separately generated values.
                _headerTemp.Identificadores.IdOperacion.idEsquema = Configuracion.Obtener<string>("Identificadores_IdOperacion_idEsquema");
                _headerTemp.Identificadores.IdOperacion.Value = Misc.GenerarIdentificadorDeOperacion();
                _headerTemp.Identificadores.IdMensaje.idEsquema = Configuracion.Obtener<string>("Identificadores_IdOperacion_idEsquema");
                _headerTemp.Identificadores.IdMensaje.Value = Misc.GenerarIdentificadorDeOperacion();
                _headerTemp.ModuloAplicativo.IdFenberel = Configuracion.Obtener<string>("ModuloAplicativo_IdFenberel");
                _headerTemp.ModuloAplicativo.IdProveedor = Configuracion.Obtener<string>("ModuloAplicativo_IdProveedor");
                _headerTemp.Origen.ModuloAplicativo.IdFenberel = Configuracion.Obtener<string>("Origen_ModuloAplicativo_IdFenberel");
                _headerTemp.Origen.Canal = Configuracion.Obtener<string>("Origen_Canal");
                _headerTemp.Origen.ModuloAplicativo.IdProveedor = Configuracion.Obtener<string>("ModuloAplicativo_IdProveedor");
                _headerTemp.Origen.Operador.idEsquema = Configuracion.Obtener<string>("Origen_Operador_idEsquema");
                _headerTemp.Equipo.ip = Misc.ObtenerIPLocal();
                _headerTemp.Equipo.nombre = Environment.MachineName;
                // The CRM user comes first: the request's logon identity is read only without one (the
                // Mono host does not implement LogonUserIdentity).
                string operador = usuarioCRM?.domainname ?? HttpContext.Current.Request.LogonUserIdentity.Name.ToString();
                _headerTemp.Origen.Operador.Value = operador.Remove(0, operador.IndexOf(@"\") + 1);
                _headerTemp.Origen.Equipo.ip = HttpContext.Current.Request.UserHostAddress.ToString() == "::1" ? "127.0.0.1" : HttpContext.Current.Request.UserHostAddress.ToString();
                _headerTemp.Origen.Equipo.nombre = HttpContext.Current.Request.UserHostAddress.ToString() == "::1" ? "localhost" : HttpContext.Current.Request.UserHostName.ToString();
                _headerTemp.Origen.Terminal = HttpContext.Current.Request.UserHostAddress.ToString() == "::1" ? "localhost" : HttpContext.Current.Request.UserHostName.ToString();
                // Rebuilding the time from its parts drops fractions of a second. The format then
                // writes .000 and the -03:00 offset as fixed text, not taken from the server's
                // time zone.
                var date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                _headerTemp.Origen.FechaHoraCreacion = date.ToString("yyyy-MM-ddTHH:mm:ss.000-03:00");
                _headerTemp.Origen.Supervision = "SMART";

                // Receives the unstripped operador (domain included) together with the header
                // under construction.
                UsuarioNegocio<QueryExpression, EntityCollection> ObtenerSucursalCentrodeCostos = new UsuarioNegocio<QueryExpression, EntityCollection>();
                ObtenerSucursalCentrodeCostos.ObtenerSucursalCentrodeCostos(operador, _headerTemp);

                if (infoCliente)
                {
                    _headerTemp = new EncabezadoBusRequest();
                    _headerTemp.Identificadores.IdOperacion.idEsquema = Configuracion.Obtener<string>("Identificadores_IdOperacion_idEsquema");
                    _headerTemp.Identificadores.IdOperacion.Value = Misc.GenerarIdentificadorDeOperacion();
                    _headerTemp.Identificadores.IdMensaje.idEsquema = Configuracion.Obtener<string>("Identificadores_IdOperacion_idEsquema");
                    _headerTemp.Identificadores.IdMensaje.Value = Misc.GenerarIdentificadorDeOperacion();
                    _headerTemp.ModuloAplicativo.IdFenberel = Configuracion.Obtener<string>("ModuloAplicativo_IdFenberel");
                    _headerTemp.Origen.ModuloAplicativo.IdFenberel = Configuracion.Obtener<string>("Origen_ModuloAplicativo_IdFenberel");
                    _headerTemp.Origen.Canal = Configuracion.Obtener<string>("Origen_Canal");


                    _headerTemp.Origen.Operador.idEsquema = Configuracion.Obtener<string>("Origen_Operador_idEsquema");
                    _headerTemp.Equipo.ip = Misc.ObtenerIPLocal();
                    _headerTemp.Equipo.nombre = Environment.MachineName;


                     operador = usuarioCRM?.domainname ?? HttpContext.Current.Request.LogonUserIdentity.Name.ToString();
                    _headerTemp.Origen.Operador.Value = operador.Remove(0, operador.IndexOf(@"\") + 1);
                    _headerTemp.Origen.Equipo.ip = HttpContext.Current.Request.UserHostAddress.ToString() == "::1" ? "127.0.0.1" : HttpContext.Current.Request.UserHostAddress.ToString();
                    _headerTemp.Origen.Equipo.nombre = HttpContext.Current.Request.UserHostAddress.ToString() == "::1" ? "localhost" : HttpContext.Current.Request.UserHostName.ToString();
                    date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                    _headerTemp.Origen.FechaHoraCreacion = date.ToString("yyyy-MM-ddTHH:mm:ss.000-03:00");
                    _headerTemp.Origen.Supervision = "SMART";
                    ObtenerSucursalCentrodeCostos.ObtenerSucursalCentrodeCostos(operador, _headerTemp);
                }

                // Reached only when building succeeded; on an exception nothing is cached and
                // _header is unchanged.
                _header = _headerTemp;
                Caching.Gestionar<EncabezadoBusRequest>(key, _headerTemp, _intTimeOutHeader);
            }
            catch (Exception ex)
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get("Error en PersistenciaDeHeader"), LogEventLevel.Error, ex);
            }


        }

        /// <summary>
        /// Loads the environment list into the cache key CONFIGURACION with 1440 as its lifetime.
        /// Later instances take it through Gestionar on that key instead of calling
        /// ConfiguracionAmbienteNegocio again.
        /// </summary>
        protected internal virtual void CargarConfiguracionAmbiente()
        {
            if (!Caching.ExisteCache<List<ConfiguracionAmbiente>>("CONFIGURACION"))
            {
                ConfiguracionAmbienteNegocio<QueryExpression, EntityCollection> configuracionAmbiente = new ConfiguracionAmbienteNegocio<QueryExpression, EntityCollection>();
                ConfiguracionAmbiente = configuracionAmbiente.ObtenerConfiguracionDeAmbientes();
                Caching.Gestionar<List<ConfiguracionAmbiente>>("CONFIGURACION", ConfiguracionAmbiente, 1440);
            }
            else
            {
                ConfiguracionAmbiente = Caching.Gestionar<List<ConfiguracionAmbiente>>("CONFIGURACION", new object());
            }
        }

        /// <summary>
        /// Replaces the constructor's placeholder user with the one found for the given caller id,
        /// and returns the same object now held in usuarioCRM.
        /// </summary>
        protected internal virtual UsuarioCRM ObtenerUsuarioValidoEnCRM(string MSCRMCalledId)
        {
            ObtenerUsuarioCRMNegocio<QueryExpression, EntityCollection> _ObtenerUsuarioCRMNegocio = new ObtenerUsuarioCRMNegocio<QueryExpression, EntityCollection>();
            usuarioCRM = _ObtenerUsuarioCRMNegocio.ObtenerUsuarioCRM(MSCRMCalledId);

            return usuarioCRM;
        }

        /// <summary>
        /// A new instance, with its own Logueo and a new GUID, is built for each controller.
        /// CargarConfiguracionAmbiente runs before _loggerServices exists, so it must not log.
        /// Derived constructors run after this one and change the Logueo origin.
        /// </summary>
        public ControllerGenerica()
        {
             CargarConfiguracionAmbiente();
            _loggerServices = new DataLogInterno(Misc.ConfigurarLoggerJson(SeriLogFileOutput.ALL), "", false);
            _intTimeOutHeader = Configuracion.Obtener<int>("CacheSession", 180);
            Guid guid = Guid.NewGuid();
            _loggerServices.objLogueo = new Logueo(guid, OrigenExterno.ControllerAPI);
            try
            {
                /********Parametros del controlador para el Log y la session de este llamado******/
                idPersona  = "";
                guidPersona = Guid.NewGuid();
                _loggerServices.Legajo = "";
                /*********Información del Usuario*********/
                usuarioCRM = new UsuarioCRM();
                usuarioCRM.systemuserid = Guid.NewGuid();
                usuarioCRM.domainname = "";
                usuarioCRM.legajo = "";
                usuarioCRM.tipoUsuario = "Interno";
             }
            catch (Exception)
            {
                
            }
        }

    }
}
