/*
 * Sends requests to the endpoint in Ambiente.URL and wraps each raw reply in a typed response
 * object. Each Get method follows one path: build the URL, log it and any body, put a header
 * dictionary into the inherited _headers field, send through EjecutarSolicitud with the caller's
 * token, log the reply, re-parse it with Json.NET and pass that text to the response constructor.
 * Failures are logged and rethrown wrapped in a plain Exception. A finally block copies the log
 * MessageId onto the response's Meta. The role check at the end is separate: it reads
 * configuration JSON and the user's role list.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Prestamos;
using Fenberel.Wrapper.Negocio.CRM;
using Fenberel.Wrapper.Negocio.POM;
using Microsoft.Xrm.Sdk.Query;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog.Events;
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Negocio.POM
{
    /// <summary>
    /// The class keeps no state of its own beyond the log helper. Ambiente and _headers come from
    /// POMBaseRepository, and every Get method reads Ambiente.URL afresh, so an instance is tied to
    /// the configuration it was built with.
    /// </summary>
    public class PrestamosNegocio : POMBaseRepository
    {
        /// <summary>
        /// Every Get method writes to this helper before the call, after it, and inside catch and
        /// finally, so it must be non-null for those methods to run.
        /// </summary>
        DataLogInterno DataLogInterno;

        /// <summary>
        /// Leaves DataLogInterno unassigned. The Get methods dereference it, so an instance from
        /// this constructor is only usable for esRolSoloLectura, which never touches the log
        /// helper.
        /// </summary>
        public PrestamosNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        /// <summary>
        /// Stores the configuration and the log helper. objLogueo on the helper supplies both the
        /// log entries and the MessageId copied into each response.
        /// </summary>
        public PrestamosNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
        }

        /// <summary>
        /// Llamado al servicio
        /// </summary>
        public PideOfertaResponse GetPideOferta(string token, Entidades.Prestamos.PideOferta.Genericas.Request.PideOfertaRequest request)
        {
            #region Declaración Variables
            // Created before the try so the finally block has an object to stamp with the
            // MessageId, even when the call throws before a real response is built.
            PideOfertaResponse resultado = new PideOfertaResponse();
            // The URL is used as configured. Methods that need an id in the path replace a "{0}"
            // placeholder instead, as GetDominioProducto does.
            var url = Ambiente.URL.ToString();
            #endregion
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Request), LogEventLevel.Information);
            // This is logged before the try, so a failure while serializing the body here escapes
            // without the wrapping and the error entry that the catch adds.
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(JsonConvert.SerializeObject(request.requestBody), TipoLog.REQUEST_BODY), LogEventLevel.Information);

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);

                // The operator from the request header becomes Dynamic-Header-Operador. Assigning
                // _headers replaces whatever dictionary an earlier call on this instance left
                // there.
                _headers = ObtenerHeadersGenericos(request.requestBody.Header.Operador);

                // The body is serialized again here rather than reusing the logged string, and the
                // token is passed straight through.
                var resultadoSolicitud = EjecutarSolicitud(url, JsonConvert.SerializeObject(request.requestBody), token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(resultadoSolicitud, TipoLog.Response), LogEventLevel.Information);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), LogEventLevel.Information);
                // Parsing the raw reply makes malformed JSON fail inside the try, where it is
                // logged and rethrown. The response constructor then receives Json.NET's
                // re-serialized text, not the original string.
                var converterResponse = JsonConvert.DeserializeObject(resultadoSolicitud);

                resultado = new PideOfertaResponse(converterResponse.ToString());
            }
            catch (Exception ex) {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Error en GetPideOferta", TipoLog.Error), LogEventLevel.Error, ex);
                // The rethrow keeps the original message and sets the caught exception as
                // InnerException. Callers therefore always see System.Exception and must inspect
                // InnerException for the specific type.
                throw new Exception(ex.Message, ex);
            }
            finally {
                // Runs on success and on failure. On success it writes the correlation id into the
                // returned object. On failure it only touches the placeholder created at the top,
                // since the exception still propagates.
                resultado.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request), LogEventLevel.Information);
            }
            return resultado;
        }

        public DominioProductoResponse GetDominioProducto(string token, Entidades.Prestamos.Dominio.Genericas.Request.DominioProductoRequest request)
        {
            #region Declaración Variables
            DominioProductoResponse resultado = new DominioProductoResponse();
            // Example: with Ambiente.URL ending in "catalogos/{0}" and idCatalogo "7", the request
            // goes to "catalogos/7". A URL with no "{0}" is used unchanged.
            var url = Ambiente.URL.Replace("{0}",request.idCatalogo).ToString();
            #endregion
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Request), LogEventLevel.Information);
           
            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);

                // Adds product and provider headers on top of the generic set built from
                // request.legajo.
                _headers = ObtenerHeadersDominioProducto(request);
               
                // Sends an empty body. The catalogue id travels in the URL and the product code in
                // a header.
                var resultadoSolicitud = EjecutarSolicitud(url, string.Empty, token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(resultadoSolicitud, TipoLog.Response), LogEventLevel.Information);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), LogEventLevel.Information);
                var converterResponse = JsonConvert.DeserializeObject(resultadoSolicitud);

                resultado = new DominioProductoResponse(converterResponse.ToString());
            }
            catch (Exception ex) {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Error en GetDominioProducto", TipoLog.Error), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally {
                resultado.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request), LogEventLevel.Information);
            }
            return resultado;
        }

        public ConsultaPorIdHostResponse GetConsultaPorIdHost(string token)
        {
            #region Declaración Variables
            ConsultaPorIdHostResponse resultado = new ConsultaPorIdHostResponse();
            var url = Ambiente.URL.ToString();
            #endregion
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Request), LogEventLevel.Information);

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);
               
                // No header builder is called here, so _headers keeps whatever the previous Get
                // call on this instance assigned, or its initial value if none has run yet.
                var resultadoSolicitud = EjecutarSolicitud(url, string.Empty, token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(resultadoSolicitud, TipoLog.Response), LogEventLevel.Information);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), LogEventLevel.Information);
                var converterResponse = JsonConvert.DeserializeObject(resultadoSolicitud);

                resultado = new ConsultaPorIdHostResponse(converterResponse.ToString());
            }
            catch (Exception ex) {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Error en GetConsultaPorIdHost", TipoLog.Error), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally {
                resultado.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request), LogEventLevel.Information);
            }
            return resultado;
        }

        public SimulaOfertaResponse GetSimulaOferta(string token, Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request.SimulaActualizaOfertaRequest request)
        {
            #region Declaración Variables
            SimulaOfertaResponse resultado = new SimulaOfertaResponse();
            var url = Ambiente.URL.ToString();
            #endregion
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Request), LogEventLevel.Information);
            // Of the shared SimulaActualizaOfertaRequest, only simulaOfertaRequest is logged and
            // sent. GetActualizaOferta takes actualizaOfertaRequest from the same type.
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(JsonConvert.SerializeObject(request.simulaOfertaRequest), TipoLog.REQUEST_BODY), LogEventLevel.Information);

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);

                // Uses the same header builder as GetActualizaOferta, keyed on request.legajo.
                _headers = ObtenerHeadersActualizaSimulaOferta(request);

                var resultadoSolicitud = EjecutarSolicitud(url, JsonConvert.SerializeObject(request.simulaOfertaRequest), token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(resultadoSolicitud, TipoLog.Response), LogEventLevel.Information);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), LogEventLevel.Information);
                var converterResponse = JsonConvert.DeserializeObject(resultadoSolicitud);

                resultado = new SimulaOfertaResponse(converterResponse.ToString());
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Error en GetSimulaOferta", TipoLog.Error), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                resultado.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request), LogEventLevel.Information);
            }
            return resultado;
        }

        public ActualizaOfertaResponse GetActualizaOferta(string token, Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request.SimulaActualizaOfertaRequest request)
        {
            #region Declaración Variables
            ActualizaOfertaResponse resultado = new ActualizaOfertaResponse();
            var url = Ambiente.URL.ToString();
            #endregion
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Request), LogEventLevel.Information);
            // Mirrors GetSimulaOferta step for step; only the body property and the response type
            // differ.
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(JsonConvert.SerializeObject(request.actualizaOfertaRequest), TipoLog.REQUEST_BODY), LogEventLevel.Information);

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);

                _headers = ObtenerHeadersActualizaSimulaOferta(request);

                var resultadoSolicitud = EjecutarSolicitud(url, JsonConvert.SerializeObject(request.actualizaOfertaRequest), token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(resultadoSolicitud, TipoLog.Response), LogEventLevel.Information);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), LogEventLevel.Information);
                var converterResponse = JsonConvert.DeserializeObject(resultadoSolicitud);

                resultado = new ActualizaOfertaResponse(converterResponse.ToString());
            }
            catch (Exception ex) {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Error en GetActualizaOferta", TipoLog.Error), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally {
                resultado.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request), LogEventLevel.Information);
            }
            return resultado;
        }

        public ConsultaSolicitudPorIdHostResponse GetConsultaSolicitudPorIdHost(string token, string legajo)
        {
            #region Declaración Variables
            ConsultaSolicitudPorIdHostResponse resultado = new ConsultaSolicitudPorIdHostResponse();
            var url = Ambiente.URL.ToString();
            #endregion
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Request), LogEventLevel.Information);

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);

                // The legajo argument is the only caller data sent, as a header. The URL is fixed
                // and the body is empty.
                _headers = ObtenerHeadersSolicitud(legajo);

                var resultadoSolicitud = EjecutarSolicitud(url, string.Empty, token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(resultadoSolicitud, TipoLog.Response), LogEventLevel.Information);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), LogEventLevel.Information);
                var converterResponse = JsonConvert.DeserializeObject(resultadoSolicitud);

                resultado = new ConsultaSolicitudPorIdHostResponse(converterResponse.ToString());
            }
            catch (Exception ex) {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Error en GetSolicitudIdHost", TipoLog.Error), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally {
                resultado.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request), LogEventLevel.Information);
            }
            return resultado;
        }

        public ConsultaSolicitudPorIdHostResponse GetConsultaSolicitudPorOrderId(string token, string legajo, string idSolicitud)
        {
            #region Declaración Variables
            ConsultaSolicitudPorIdHostResponse resultado = new ConsultaSolicitudPorIdHostResponse();
            // Applies the same "{0}" substitution as GetDominioProducto, here with idSolicitud.
            // The reply is parsed into the same response type as GetConsultaSolicitudPorIdHost.
            var url = Ambiente.URL.Replace("{0}", idSolicitud).ToString();
            #endregion
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Request), LogEventLevel.Information);

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);

                _headers = ObtenerHeadersSolicitud(legajo);

                var resultadoSolicitud = EjecutarSolicitud(url, string.Empty, token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(resultadoSolicitud, TipoLog.Response), LogEventLevel.Information);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), LogEventLevel.Information);
                var converterResponse = JsonConvert.DeserializeObject(resultadoSolicitud);

                resultado = new ConsultaSolicitudPorIdHostResponse(converterResponse.ToString());
            }
            catch (Exception ex) {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Error en GetSolicitudIdHost", TipoLog.Error), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally {
                resultado.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request), LogEventLevel.Information);
            }
            return resultado;
        }

        public CambiarEstadoResponse GetCambiarEstado(string token, Entidades.Prestamos.CambiarEstado.Genericas.Request.CambiarEstadoRequest request)
        {
            #region Declaración Variables
            CambiarEstadoResponse resultado = new CambiarEstadoResponse();
            var url = Ambiente.URL.ToString();
            #endregion
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Request), LogEventLevel.Information);
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(JsonConvert.SerializeObject(request.requestCambiarEstado), TipoLog.REQUEST_BODY), LogEventLevel.Information);

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);

                // The operator header comes from request.legajo, while the body is the separate
                // requestCambiarEstado property.
                _headers = ObtenerHeadersSolicitud(request.legajo);

                var resultadoSolicitud = EjecutarSolicitud(url, JsonConvert.SerializeObject(request.requestCambiarEstado), token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(resultadoSolicitud, TipoLog.Response), LogEventLevel.Information);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), LogEventLevel.Information);
                var converterResponse = JsonConvert.DeserializeObject(resultadoSolicitud);

                resultado = new CambiarEstadoResponse(converterResponse.ToString());
            }
            catch (Exception ex) {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Error en GetCambiarEstado", TipoLog.Error), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally {
                resultado.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request), LogEventLevel.Information);
            }
            return resultado;
        }

        public CrearSolicitudResponse GetCrearSolicitud(string token, Entidades.Prestamos.CrearSolicitud.Genericas.Request.CrearSolicitudRequest request)
        {
            #region Declaración Variables
            CrearSolicitudResponse resultado = new CrearSolicitudResponse();
            var url = Ambiente.URL.ToString();
            #endregion
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Request), LogEventLevel.Information);
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(JsonConvert.SerializeObject(request.solicitudRequest), TipoLog.REQUEST_BODY), LogEventLevel.Information);

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);

                // Uses the same header set as the other solicitud calls. Only solicitudRequest is
                // serialized, so other fields of the request object never reach the service.
                _headers = ObtenerHeadersSolicitud(request.legajo);

                var resultadoSolicitud = EjecutarSolicitud(url, JsonConvert.SerializeObject(request.solicitudRequest), token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(resultadoSolicitud, TipoLog.Response), LogEventLevel.Information);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), LogEventLevel.Information);
                var converterResponse = JsonConvert.DeserializeObject(resultadoSolicitud);

                resultado = new CrearSolicitudResponse(converterResponse.ToString());
            }
            catch (Exception ex) {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Error en GetCrearSolicitud", TipoLog.Error), LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally {
                resultado.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request), LogEventLevel.Information);
            }
            return resultado;
        }

        #region Métodos Privados
        /// <summary>
        /// Builds a new dictionary on each call, so callers can add keys to the result without
        /// affecting other calls. Dictionary.Add throws ArgumentException on a repeated key, so
        /// headers added later must use names that are not already present.
        /// </summary>
        private Dictionary<string, string> ObtenerHeadersGenericos(string legajo)
        {
            var headers = new Dictionary<string, string>();
            headers.Add("Dynamic-Header-Org-Interna-Id", "10");
            headers.Add("Dynamic-Header-Org-Interna-Tipo", "SU");
            headers.Add("Dynamic-Header-Canal", "SU");
            headers.Add("Dynamic-Header-Operador", legajo);

            return headers;
        }

        /// <summary>
        /// Starts from the generic set and adds three keys that the generic set does not contain,
        /// so none of the Add calls collide.
        /// </summary>
        private Dictionary<string, string> ObtenerHeadersDominioProducto(Entidades.Prestamos.Dominio.Genericas.Request.DominioProductoRequest request)
        {
            var headers = new Dictionary<string, string>();
            headers = ObtenerHeadersGenericos(request.legajo);
            // codigoProducto is stored as given. A null value becomes a null header value rather
            // than being rejected, since Dictionary accepts null values.
            headers.Add("Dynamic-Productos", request.codigoProducto);
            headers.Add("Dynamic-Header-Id-Proveedor", "11");
            headers.Add("Dynamic-Header-Punto-Venta", "SU");
            return headers;
        }

        /// <summary>
        /// Same as the product-domain headers, minus Dynamic-Productos.
        /// </summary>
        private Dictionary<string, string> ObtenerHeadersActualizaSimulaOferta(Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request.SimulaActualizaOfertaRequest request)
        {
            var headers = new Dictionary<string, string>();
            headers = ObtenerHeadersGenericos(request.legajo);
            headers.Add("Dynamic-Header-Id-Proveedor", "11");
            headers.Add("Dynamic-Header-Punto-Venta", "SU");
            return headers;
        }

        /// <summary>
        /// A stand-alone set, not built on ObtenerHeadersGenericos. Dynamic-Header-Org-Interna-Id
        /// differs from the generic value, and five more keys are sent with empty strings. It is
        /// shared by the two solicitud queries, GetCambiarEstado and GetCrearSolicitud.
        /// </summary>
        private Dictionary<string, string> ObtenerHeadersSolicitud(string legajo)
        {
            var headers = new Dictionary<string, string>();
            headers.Add("Dynamic-Header-Org-Interna-Id", "11");
            headers.Add("Dynamic-Header-Org-Interna-Tipo", "SU");
            headers.Add("Dynamic-Header-Canal", "SU");
            headers.Add("Dynamic-Header-Operador", legajo);
            headers.Add("Dynamic-Header-Id-Operacion", "");
            headers.Add("Dynamic-Header-Punto-Venta", "");
            headers.Add("Dynamic-Header-Id-Fenberel", "");
            headers.Add("Dynamic-Header-Id-Proveedor", "");
            headers.Add("Dynamic-Header-Id-Consumidor", "");

            return headers;
        }

        /// <summary>
        /// Returns true when the user's role list contains the role name read from the "roles"
        /// array in the configuration JSON. It uses neither the log helper nor the endpoint URL.
        /// </summary>
        public bool esRolSoloLectura(string legajo)
        {
            var esRolSoloLectura = false;
            string nombreRolSoloLectura = "";

            // Datosdeconfiguracion is parsed on every call. A missing "roles" key or an entry
            // without "name" makes the indexers below return null and throw.
            JObject jsonObject = JObject.Parse(Ambiente.Datosdeconfiguracion.ToString());

            // Each pass overwrites nombreRolSoloLectura, so only the last array entry counts. For
            // roles [{"name":"A"},{"name":"B"}] the comparison is made against "B" alone.
            foreach (JToken jToken in jsonObject["roles"])
            {
                JObject jObject = (JObject)jToken;
                nombreRolSoloLectura = jObject["name"].ToString();
            }

            // The list comes from ObtenerRoles, which returns null when its lookup throws.
            List<string> roles = ObtenerRoles(legajo);

            // Uses ordinal, case-sensitive string equality. A configured "Lectura" does not match
            // a user role "lectura", so the method returns false.
            esRolSoloLectura = roles.Exists(item => item == nombreRolSoloLectura);
            return esRolSoloLectura;
        }
        /// <summary>
        /// Hands an empty list to ObtenerRolesDelUsuario and returns it afterwards, so the result
        /// is whatever that call added. It returns an empty list when nothing was added and null
        /// when the call throws.
        /// </summary>
        private List<string> ObtenerRoles(string legajo)
        {
            var lstNombreRoles = new List<string>();
            try
            {
                // A new EntidadPersonaNegocio is created for each lookup; this class caches no
                // instance between calls.
                var negocioPersona = new EntidadPersonaNegocio<QueryExpression, Microsoft.Xrm.Sdk.EntityCollection>();
                negocioPersona.ObtenerRolesDelUsuario(legajo, lstNombreRoles);
                if (lstNombreRoles != null && lstNombreRoles.Count > 0)
                {
                    return lstNombreRoles;
                }
            }
            catch (Exception)
            {
                // Swallows the exception without logging it. The null return is the only signal of
                // failure the caller gets.
                return null;
            }
            return lstNombreRoles;
        }
        #endregion
    }
}
