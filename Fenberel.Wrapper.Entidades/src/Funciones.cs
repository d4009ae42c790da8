/*
 * Turns service responses into typed objects and checks them for errors. ObtenerSeccion parses
 * JSON response text and, chosen by a string key, deserializes one section into a list or object
 * of the matching entity type with DataContractJsonSerializer. VerificarRespuestaBUS pulls a
 * result block out of an XML response and decides whether it reports success. The MappearError
 * overloads build one-element List<Errors> values, which VerificarErrores inspects afterwards, and
 * ValidarResponsePOM checks dynamic response objects. Smaller helpers convert objects to and from
 * Base64, read a caller id from headers, read enum Description attributes, round decimal text,
 * build date ranges and parse enum values; the class keeps no fields, so calls share no state.
 */
using Fenberel.Core.Domain;
using Fenberel.Plugings.Persona.Alta;
using Fenberel.Wrapper.Entidades.AdmConfidencialidadPersona;
using Fenberel.Wrapper.Entidades.BUS;
using Fenberel.Wrapper.Entidades.CajaSeguridad.Datum;
using Fenberel.Wrapper.Entidades.Cotizaciones.Datum;
using Fenberel.Wrapper.Entidades.Enums;
using static Fenberel.Wrapper.Entidades.Enums.OptionsSet;
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum;
using Fenberel.Wrapper.Entidades.InfoRelevante.Genericas.Datum;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Fisica;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Juridica;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Request;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Response;
using Fenberel.Wrapper.Entidades.PlazoFijo.Datum;
using Fenberel.Wrapper.Entidades.Prestamos.CambiarEstado.Genericas.Datum;
using Fenberel.Wrapper.Entidades.Prestamos.ConsultaPorIdHost.Genericas.Datum;
using Fenberel.Wrapper.Entidades.Prestamos.ConsultaSolicitudPorIdHost.Genericas.Datum;
using Fenberel.Wrapper.Entidades.Prestamos.CrearSolicitud.Genericas.Datum;
using Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas.Datum;
using Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas.Datum;
using Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Datum;
using Fenberel.Wrapper.Entidades.SeguimientoDeEntrega;
using Fenberel.Wrapper.Entidades.SMSToken.Datum;
using Fenberel.Wrapper.Entidades.Tenencias.Cuentas;
using Fenberel.Wrapper.Entidades.Tenencias.CuentasDetalle;
using Fenberel.Wrapper.Entidades.Tenencias.ExtractosBancarios;
using Fenberel.Wrapper.Entidades.Tenencias.MovimientosCuenta;
using Fenberel.Wrapper.Entidades.Tenencias.MovimientosPrestamos;
using Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta;
using Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjetaDebito;
using Fenberel.Wrapper.Entidades.Tenencias.Prestamos;
using Fenberel.Wrapper.Entidades.Tenencias.Productos;
using Fenberel.Wrapper.Entidades.Tenencias.Tarjetas;
using Fenberel.Wrapper.Entidades.Token.Genericas;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Fenberel.Wrapper.Entidades.Actividades;

namespace Fenberel.Wrapper.Entidades
{
    /// <summary>
    /// Static helper class with no fields; GetDescription is declared here as an extension method
    /// on System.Enum, so every enum in the program can call it once this namespace is in scope.
    /// </summary>
    public static class Funciones
    {
        #region Metodos
        /// <summary>
        /// Returns a deserialized section of a JSON response, or null when the key is unknown or
        /// the section is missing or empty. The key picks both where the JSON is read from and the
        /// target type. Keys containing "data" read the top-level "data" property. Keys containing
        /// "replicaNV" read the whole object. Any other key reads the property of that name, or
        /// "errors" for "errorsToken". The caller must cast the returned object to the type its key
        /// maps to.
        /// </summary>
        public static object ObtenerSeccion(string response, string clave)
        {
            // JObject.Parse throws on text that is not a JSON object, such as an array or plain
            // string, so the caller gets an exception rather than null for those.
            JObject o = JObject.Parse(response);
            // Substring test, not a prefix test: any key with "data" anywhere in it takes this
            // branch, and if no case matches, the result is null.
            if (clave.Contains("data"))
            {
                // A present but empty "data" value counts as missing. For example, {"data":""}
                // returns null before any serializer is created.
                if (o["data"] != null && o["data"].ToString() != string.Empty)
                {
                    // The token is turned back into JSON text and encoded as UTF-16 bytes;
                    // DataContractJsonSerializer detects that encoding from the bytes, so the
                    // stream can be read as is.
                    using (var stream = new MemoryStream(Encoding.Unicode.GetBytes(o["data"].ToString())))
                    {
                        switch (clave)
                        {
                            case "dataPrestamos":
                                var serializer = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Tenencias.Prestamos.DatumPrestamos>));
                                return (List<Fenberel.Wrapper.Entidades.Tenencias.Prestamos.DatumPrestamos>)serializer.ReadObject(stream);
                            case "dataPrestamosMovimientos":
                                var serializerMovPrestamos = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Tenencias.MovimientosPrestamos.DatumPrestamosMovimientos>));
                                return (List<Fenberel.Wrapper.Entidades.Tenencias.MovimientosPrestamos.DatumPrestamosMovimientos>)serializerMovPrestamos.ReadObject(stream);
                            case "dataTarjetas":
                                var serializerTarjetas = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Tenencias.Tarjetas.DatumTarjetas>));
                                return (List<Fenberel.Wrapper.Entidades.Tenencias.Tarjetas.DatumTarjetas>)serializerTarjetas.ReadObject(stream);
                            case "dataTarjetasMovimientos":
                                var serializerMovTarjetas = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta.DatumTarjetasMovimientos>));
                                return (List<Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta.DatumTarjetasMovimientos>)serializerMovTarjetas.ReadObject(stream);
                            case "dataCuentas":
                                var serializerCuentas = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Tenencias.Cuentas.DatumCuentas>));
                                return (List<Fenberel.Wrapper.Entidades.Tenencias.Cuentas.DatumCuentas>)serializerCuentas.ReadObject(stream);
                            case "dataTenencias":
                                var serializerTenencias = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Tenencias.Productos.DatumTenencias>));
                                return (List<Fenberel.Wrapper.Entidades.Tenencias.Productos.DatumTenencias>)serializerTenencias.ReadObject(stream);
                            case "dataInfoRelevante":
                                var serializerInfoRelevante = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.InfoRelevante.Genericas.Datum.DatumInfoRelevante>));
                                return (List<Fenberel.Wrapper.Entidades.InfoRelevante.Genericas.Datum.DatumInfoRelevante>)serializerInfoRelevante.ReadObject(stream);
                            case "dataSeguimientoDeEntrega":
                                var serializerSeguimientoDeEntrega = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.SeguimientoDeEntrega.DatumSeguimientoDeEntrega>));
                                return (List<Fenberel.Wrapper.Entidades.SeguimientoDeEntrega.DatumSeguimientoDeEntrega>)serializerSeguimientoDeEntrega.ReadObject(stream);
                            case "dataActividades":
                                var serializerActividades = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Actividades.DatumActividades>));
                                return (List<Fenberel.Wrapper.Entidades.Actividades.DatumActividades>)serializerActividades.ReadObject(stream);
                            case "dataIntegrantesDeCampania":
                                var serializerIntegrantesDeCampania = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum.DatumCampanias>));
                                return (List<Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum.DatumCampanias>)serializerIntegrantesDeCampania.ReadObject(stream);
                            case "dataCotizaciones":
                                var serializerCotizaciones = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Cotizaciones.Datum.DatumCotizaciones>));
                                return (List<Fenberel.Wrapper.Entidades.Cotizaciones.Datum.DatumCotizaciones>)serializerCotizaciones.ReadObject(stream);
                            case "dataRespuestaCampania":
                                var serializerRespuestaCampania = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum.DatumRespuestaCampania>));
                                return (List<Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum.DatumRespuestaCampania>)serializerRespuestaCampania.ReadObject(stream);
                            case "dataCajaSeguridad":
                                var serializerCajaSeguridad = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.CajaSeguridad.Datum.DatumCajaSeguridad>));
                                return (List<Fenberel.Wrapper.Entidades.CajaSeguridad.Datum.DatumCajaSeguridad>)serializerCajaSeguridad.ReadObject(stream);
                            case "dataPlazoFijo":
                                var serializerPlazoFijo = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.PlazoFijo.Datum.DatumPlazoFijo>));
                                return (List<Fenberel.Wrapper.Entidades.PlazoFijo.Datum.DatumPlazoFijo>)serializerPlazoFijo.ReadObject(stream);
                            case "dataTokenResponseError":
                                var serializerTokenResponseError = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Token.Genericas.DatumTokenResponseError>));
                                return (List<Fenberel.Wrapper.Entidades.Token.Genericas.DatumTokenResponseError>)serializerTokenResponseError.ReadObject(stream);
                            case "dataIntegrantesDeCampaniaPorOficial":
                                var serializerIntegrantesDeCampaniaPorOficial = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum.DatumCampaniasPorOficial>));
                                return (List<Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum.DatumCampaniasPorOficial>)serializerIntegrantesDeCampaniaPorOficial.ReadObject(stream);
                            case "dataCuentasDetalle":
                                var serializerCuentasDetalle = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Tenencias.CuentasDetalle.DatumCuentasDetalle>));
                                return (List<Fenberel.Wrapper.Entidades.Tenencias.CuentasDetalle.DatumCuentasDetalle>)serializerCuentasDetalle.ReadObject(stream);
                            case "dataCuentasMovimientos":
                                var serializerMovCuentas = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Tenencias.MovimientosCuenta.DatumCuentasMovimientos>));
                                return (List<Fenberel.Wrapper.Entidades.Tenencias.MovimientosCuenta.DatumCuentasMovimientos>)serializerMovCuentas.ReadObject(stream);
                            case "dataTarjetasDebitoMovimientos":
                                var serializerMovTarjetasDebito = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjetaDebito.DatumTarjetasDebitoMovimientos>));
                                return (List<Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjetaDebito.DatumTarjetasDebitoMovimientos>)serializerMovTarjetasDebito.ReadObject(stream);
                            case "dataSMSToken":
                                var serializerMovSMSToken = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.SMSToken.Datum.DatumSMSToken>));
                                return (List<Fenberel.Wrapper.Entidades.SMSToken.Datum.DatumSMSToken>)serializerMovSMSToken.ReadObject(stream);
                            // Unlike the other data keys, this one deserializes a single
                            // DatumExtractosBancario, not a list, so "data" must hold a JSON
                            // object here rather than an array.
                            case "dataExtractosBancario":
                                var serializerExtractosBancarios = new DataContractJsonSerializer(typeof(Fenberel.Wrapper.Entidades.Tenencias.ExtractosBancarios.DatumExtractosBancario));
                                return (Fenberel.Wrapper.Entidades.Tenencias.ExtractosBancarios.DatumExtractosBancario)serializerExtractosBancarios.ReadObject(stream);
                            case "dataSMSTokenValidator":
                                var serializerMovSMSTokenValidator = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.SMSToken.Datum.DatumSMSTokenValidator>));
                                return (List<Fenberel.Wrapper.Entidades.SMSToken.Datum.DatumSMSTokenValidator>)serializerMovSMSTokenValidator.ReadObject(stream);
                            case "dataPideOferta":
                                var serializerPideOferta = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas.Datum.DatumPideOferta>));
                                return (List<Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas.Datum.DatumPideOferta>)serializerPideOferta.ReadObject(stream);
                            case "dataDominioProducto":
                                var serializerDominioProducto = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas.Datum.DatumDominioProducto>));
                                return (List<Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas.Datum.DatumDominioProducto>)serializerDominioProducto.ReadObject(stream);
                            case "dataConsultaPorIdHost":
                                var serializerConsultaPorIdHost = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Prestamos.ConsultaPorIdHost.Genericas.Datum.DatumConsultaPorIdHost>));
                                return (List<Fenberel.Wrapper.Entidades.Prestamos.ConsultaPorIdHost.Genericas.Datum.DatumConsultaPorIdHost>)serializerConsultaPorIdHost.ReadObject(stream);
                            case "dataSimulaOferta":
                                var serializerSimulaActualizaOferta = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Datum.DatumSimulaOferta>));
                                return (List<Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Datum.DatumSimulaOferta>)serializerSimulaActualizaOferta.ReadObject(stream);
                            case "dataActualizaOferta":
                                var serializerActualizaOferta = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Datum.DatumActualizaOferta>));
                                return (List<Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Datum.DatumActualizaOferta>)serializerActualizaOferta.ReadObject(stream);
                            case "dataAdmConfidencialidadPersona":
                                var serializerAdmConfidencialidadPersona = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.AdmConfidencialidadPersona.DatumAdmConfidencialidadPersona>));
                                return (List<Fenberel.Wrapper.Entidades.AdmConfidencialidadPersona.DatumAdmConfidencialidadPersona>)serializerAdmConfidencialidadPersona.ReadObject(stream);
                            case "dataCambiarEstado":
                                var serializerCambiarEstado = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Prestamos.CambiarEstado.Genericas.Datum.DatumCambiarEstado>));
                                return (List<Fenberel.Wrapper.Entidades.Prestamos.CambiarEstado.Genericas.Datum.DatumCambiarEstado>)serializerCambiarEstado.ReadObject(stream);
                            case "dataConsultaSolicitudPorIdHost":
                                var serializerConsultaSolicitud = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Prestamos.ConsultaSolicitudPorIdHost.Genericas.Datum.DatumConsultaSolicitudPorIdHost>));
                                return (List<Fenberel.Wrapper.Entidades.Prestamos.ConsultaSolicitudPorIdHost.Genericas.Datum.DatumConsultaSolicitudPorIdHost>)serializerConsultaSolicitud.ReadObject(stream);
                            case "dataCrearSolicitud":
                                var serializerCrearSolicitud = new DataContractJsonSerializer(typeof(List<Fenberel.Wrapper.Entidades.Prestamos.CrearSolicitud.Genericas.Datum.DatumCrearSolicitud>));
                                return (List<Fenberel.Wrapper.Entidades.Prestamos.CrearSolicitud.Genericas.Datum.DatumCrearSolicitud>)serializerCrearSolicitud.ReadObject(stream);
                            // TokenResponse is used without a namespace qualifier and resolves
                            // through the using directives at the top of the file.
                            case "dataTokenResponse":
                                var serializerDataTokenResponse = new DataContractJsonSerializer(typeof(List<TokenResponse>));
                                return (List<TokenResponse>)serializerDataTokenResponse.ReadObject(stream);
                            default:
                                break;
                        }
                    }
                }
                // Reached for an empty or missing "data" value and for a data key with no case;
                // the code does not go on to the meta/errors lookup below.
                return null;
            }
            else
            {
                // Replica keys deserialize the entire response object, not one property, because
                // the request or result type describes the whole body.
                if (clave.Contains("replicaNV"))
                {
                    // The whole parsed object is written back to JSON and read again by the
                    // serializer matching the key.
                    using (var stream = new MemoryStream(Encoding.Unicode.GetBytes(o.ToString())))
                    {
                        switch (clave)
                        {
                            case "replicaNVAltaCliente":
                                var serializerCrearPersonaRequest = new DataContractJsonSerializer(typeof(CrearPersonaRequest));
                                return (CrearPersonaRequest)serializerCrearPersonaRequest.ReadObject(stream);
                            case "replicaNVModificacionFisica":
                                var serializerModificacionPersonaFisica = new DataContractJsonSerializer(typeof(ModificacionPersonaFisica));
                                return (ModificacionPersonaFisica)serializerModificacionPersonaFisica.ReadObject(stream);
                            case "replicaNVModificacionJuridica":
                                var serializerModificacionPersonaJuridica = new DataContractJsonSerializer(typeof(ModificacionPersonaJuridica));
                                return (ModificacionPersonaJuridica)serializerModificacionPersonaJuridica.ReadObject(stream);
                            case "replicaNVModificacionCliente":
                                var serializerModificacionPersonasRequest = new DataContractJsonSerializer(typeof(ModificacionPersonasRequest));
                                return (ModificacionPersonasRequest)serializerModificacionPersonasRequest.ReadObject(stream);
                            case "replicaNVMResultado":
                                var serializerResponseNVSM = new DataContractJsonSerializer(typeof(ResponseNVSM));
                                return (ResponseNVSM)serializerResponseNVSM.ReadObject(stream);
                            // An unmatched replica key does not return here; control falls through
                            // to the property lookup below, which normally yields null because no
                            // property has that name.
                            default:
                                break;
                        }
                    }
                }

                // The block is entered if either the named property or "errors" exists. That is
                // why the read below on the ordinary path uses a null-conditional: with only
                // "errors" present, o[clave] is null.
                if (o[clave] != null || o["errors"] != null)
                {

                    string serializarElemento = string.Empty;

                    // "errorsToken" is not a property name in the response. It selects the
                    // "errors" array but deserializes it as List<ErrorsToken> instead of
                    // List<Errors>.
                    if (clave == "errorsToken")
                    {
                        serializarElemento = o["errors"].ToString();
                    }
                    else
                    {
                        serializarElemento = o[clave]?.ToString();
                    }

                    // Null or empty text skips deserialization and ends in the final null, for
                    // example when "errors" exists but the requested key does not.
                    if (!string.IsNullOrEmpty(serializarElemento))
                    {

                        // Same UTF-16 byte stream approach as the data branch; for these keys the
                        // switch only handles "meta", "errors" and "errorsToken".
                        using (var stream = new MemoryStream(Encoding.Unicode.GetBytes(serializarElemento)))
                        {
                            switch (clave)
                            {
                                case "meta":
                                    var serializerMeta = new DataContractJsonSerializer(typeof(Meta));
                                    return (Meta)serializerMeta.ReadObject(stream);
                                case "errors":
                                    var serializerErrors = new DataContractJsonSerializer(typeof(List<Errors>));
                                    return (List<Errors>)serializerErrors.ReadObject(stream);
                                case "errorsToken":
                                    var serializerErrorsToken = new DataContractJsonSerializer(typeof(List<ErrorsToken>));
                                    return (List<ErrorsToken>)serializerErrorsToken.ReadObject(stream);

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            // Shared fall-through result for every path that did not return a deserialized object.
            return null;
        }

        /// <summary>
        /// Converts an event into a one-element error list. Tipo must be a member name of
        /// TipoEventoEnum, or Enum.Parse throws ArgumentException.
        /// </summary>
        public static List<Errors> MappearError(Evento evento)
        {
            List<Errors> errores = new List<Errors>();
            Errors error = new Errors();
            // The enum's numeric value is left-padded to two digits: value 3 gives "03" and 12
            // gives "12", while 123 stays "123". This keeps codes in the same form as "01" checked
            // in ValidarResponsePOM.
            error.code = ((int)Enum.Parse(typeof(TipoEventoEnum), evento.Tipo)).ToString().PadLeft(2, '0');
            error.detail = evento.Mensaje;
            error.source = new Source();
            // The pointer carries the event type name as text, so consumers can tell which enum
            // member produced the code.
            error.source.pointer = evento.Tipo.ToString();
            errores.Add(error);
            return errores;
        }

        /// <summary>
        /// Same error shape as the Evento overload, but the detail comes from the member's
        /// Description attribute, or its name if it has none.
        /// </summary>
        public static List<Errors> MappearError(TipoEventoEnum tipoEventoEnum)
        {
            List<Errors> errores = new List<Errors>();
            Errors error = new Errors();
            // Formatting the member as text and parsing it back yields the same member, so this
            // step is the underlying integer, padded to two digits.
            error.code = ((int)Enum.Parse(typeof(TipoEventoEnum), tipoEventoEnum.ToString())).ToString().PadLeft(2, '0');
            error.detail = tipoEventoEnum.GetDescription();
            error.source = new Source();
            error.source.pointer = tipoEventoEnum.ToString();
            errores.Add(error);
            return errores;
        }

        /// <summary>
        /// Returns false only when all of these hold: response is non-null, Datum is null or empty,
        /// Errors is non-empty, and the first error's code is non-null and not "01". Every other
        /// case returns true, including a null response. For example, an empty Datum with first
        /// code "05" gives false, and with "01" gives true. Members are bound at run time, so an
        /// object lacking Datum or Errors throws a binder exception.
        /// </summary>
        public static bool ValidarResponsePOM(dynamic response)
        {
            // && binds tighter than ||, so the Datum test reads "Datum is null, or Datum is
            // non-null with Count 0". Only Errors[0] is inspected; later errors do not affect the
            // result.
            if (response != null && (response.Datum == null || response.Datum != null && response.Datum.Count == 0) && response.Errors != null && response.Errors.Count > 0 && response.Errors[0].code != null && response.Errors[0].code != "01")
                return false;
            else
                return true;
        }

        /// <summary>
        /// Returns true as soon as one error has code "403" and false for an empty list. A null
        /// list throws at the foreach.
        /// </summary>
        public static bool VerificarErrores(List<Errors> errors)
        {
            bool sesionInvalida = false;
            foreach (Errors item in errors)
            {
                if (item.code == "403")
                {
                    sesionInvalida = true;
                    break;
                }
            }
            return sesionInvalida;
        }

        /// <summary>
        /// Returns false only when the XML response carries a QUATEVOResultadoOperacion block whose
        /// Codigo is "00", or the long all-zero code together with Severidad "OK". A missing block,
        /// any other code, or any exception while navigating or parsing returns true.
        /// </summary>
        public static bool VerificarRespuestaBUS(XmlDocument xmlDocument)
        {
            bool sesionInvalida = false;
            try
            {
                string serializarResponse = string.Empty;
                // Walks a fixed nesting: last child of the document, its last child, that node's
                // first child and then its first child, whose children are scanned. A response
                // with a different shape throws, and the catch turns that into true.
                for (int i = 0; i < xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes.Count; i++)
                {
                    // IndexOf(...) > 0 only matches when the name has text before it, such as a
                    // namespace prefix. An element whose name starts with
                    // QUATEVOResultadoOperacion, at index 0, is not picked.
                    if (xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[i].Name.IndexOf("QUATEVOResultadoOperacion") > 0)
                    {
                        // Removes the "_0:" and "_01:" prefixes from the element's markup so that
                        // child names can be matched without a prefix later.
                        serializarResponse = xmlDocument.LastChild.LastChild.ChildNodes[0].FirstChild.ChildNodes[i].OuterXml.Replace("_0:", "").Replace("_01:", "");
                        break;
                    }
                }

                // No result block found means the response cannot be confirmed as successful, so
                // it is reported as invalid.
                if (string.IsNullOrEmpty(serializarResponse))
                    return true;

                xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(serializarResponse);

                XmlDocument xmlDocumentOnlyElements = new XmlDocument();
                // The regex deletes every xmlns and xmlns:prefix attribute with a double-quoted
                // value. Without it, the plain-tag search and XmlSerializer below would see
                // namespaced elements.
                xmlDocumentOnlyElements.LoadXml(Regex.Replace(xmlDocument.OuterXml, "(xmlns:?[^=]*=[\"][^\"]*[\"])", "", RegexOptions.IgnoreCase | RegexOptions.Multiline));

                xmlDocument = new XmlDocument();
                // Cuts from the opening tag to the end of the closing tag: the length is the
                // closing index plus the closing tag's length minus the opening index. If either
                // plain tag is absent, IndexOf gives -1, Substring or LoadXml throws, and the
                // catch returns true.
                xmlDocument.LoadXml(xmlDocumentOnlyElements.InnerXml.Substring(xmlDocumentOnlyElements.InnerXml.IndexOf("<QUATEVOResultadoOperacion>"), xmlDocumentOnlyElements.InnerXml.IndexOf("</QUATEVOResultadoOperacion>") + "</QUATEVOResultadoOperacion>".Length - xmlDocumentOnlyElements.InnerXml.IndexOf("<QUATEVOResultadoOperacion>")));

                // A fixed template is filled in rather than deserializing the cut XML directly, so
                // only Severidad and Codigo reach the serializer. A child that is absent leaves
                // its placeholder text in place.
                serializarResponse = "<QUATEVOResultadoOperacion><Severidad>{0}</Severidad><Codigo>{1}</Codigo></QUATEVOResultadoOperacion>";

                for (int i = 0; i < xmlDocument.ChildNodes[0].ChildNodes.Count; i++)
                {
                    if (xmlDocument.ChildNodes[0].ChildNodes[i].Name == "Severidad")
                    {
                        serializarResponse = serializarResponse.Replace("{0}", xmlDocument.ChildNodes[0].ChildNodes[i].InnerXml);
                    }

                    if (xmlDocument.ChildNodes[0].ChildNodes[i].Name == "Codigo")
                    {
                        // An empty Codigo is replaced by "999", which fails the success test below
                        // and so marks the response invalid.
                        serializarResponse = serializarResponse.Replace("{1}", string.IsNullOrEmpty(xmlDocument.ChildNodes[0].ChildNodes[i].InnerXml) ? "999" : xmlDocument.ChildNodes[0].ChildNodes[i].InnerXml);
                    }
                }

                // The root name is given explicitly so the template's root element maps to
                // QUATEVOResultadoOperacion regardless of attributes on that type.
                XmlSerializer deserializador = new XmlSerializer(typeof(QUATEVOResultadoOperacion), new XmlRootAttribute("QUATEVOResultadoOperacion"));
                System.IO.StringReader lector = new System.IO.StringReader(serializarResponse);
                QUATEVOResultadoOperacion resultadoOperacionQUATEVO = (QUATEVOResultadoOperacion)deserializador.Deserialize(lector);

                if (resultadoOperacionQUATEVO != null && !(resultadoOperacionQUATEVO.Codigo == "00" || (resultadoOperacionQUATEVO.Codigo == "0000000000000000000000000" && resultadoOperacionQUATEVO.Severidad == "OK")))
                    sesionInvalida = true;

            }
            catch (Exception e)
            {
                // Every failure, whether navigation, Substring, XML parsing or deserialization, is
                // reported the same way as an unsuccessful result.
                sesionInvalida = true;
            }
            return sesionInvalida;
        }

        /// <summary>
        /// Serializes an object graph with BinaryFormatter and returns it as Base64 text;
        /// StringToObject reverses it. The object's types must be marked serializable, or
        /// SerializationException is thrown.
        /// </summary>
        public static string ObjectToString(object obj)
        {
            using (var ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// Decodes Base64 text made by ObjectToString and rebuilds the object with BinaryFormatter;
        /// text that is not valid Base64 throws FormatException.
        /// </summary>
        public static object StringToObject(string base64String)
        {
            byte[] bytes = Convert.FromBase64String(base64String);
            using (MemoryStream ms = new MemoryStream(bytes, 0, bytes.Length))
            {
                ms.Write(bytes, 0, bytes.Length);
                // Writing moves the position to the end of the stream, so it is reset to zero
                // before BinaryFormatter reads from the start.
                ms.Position = 0;
                return new BinaryFormatter().Deserialize(ms);
            }
        }

        /// <summary>
        /// Returns the value of the first MSCRMCallerID header found with a case-insensitive name
        /// match, or a fixed fallback id when no such header has a non-empty value.
        /// </summary>
        public static string ObtenerIdUsuarioCRM(NameValueCollection headers)
        {
            string idUsuarioAutenticado = string.Empty;
            for (int i = 0; i < headers.Count; i++)
            {
                // Both sides are lowercased, so "mscrmcallerid" and "MSCRMCallerID" match alike.
                // Reading by index returns all values of a repeated key joined by commas.
                if (headers.AllKeys[i].ToLower() == "MSCRMCallerID".ToLower())
                {
                    if (headers[i] != null)
                    {
                        idUsuarioAutenticado = headers[i].ToString();
                        break;
                    }
                }
            }
            // Also covers a header that is present but empty; the fallback is used in both cases.
            if (string.IsNullOrEmpty(idUsuarioAutenticado))
            {
                idUsuarioAutenticado = "{BFEF0E58-6F7D-E911-B81E-005056001685}";
            }

            return idUsuarioAutenticado;
        }

        /// <summary>
        /// Looks up the enum member's field by its name and returns the first DescriptionAttribute
        /// text. A member without the attribute returns its plain name, which ObtenerOptionSetValue
        /// relies on when comparing.
        /// </summary>
        public static string GetDescription(this System.Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attributes = (DescriptionAttribute[])field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }

        /// <summary>
        /// Ignores the incoming value and returns a fresh empty instance of T. Value types get
        /// default, such as 0 or false; string gets an empty string; other types are built with
        /// their public parameterless constructor, and a type without one throws
        /// MissingMethodException.
        /// </summary>
        public static T Instancia<T>(T obj)
        {
            if (typeof(T).IsValueType)
            {
                obj = default(T);
            }
            else if (typeof(T) == typeof(string))
            {
                // string has no parameterless constructor, so it cannot go through Activator;
                // ChangeType turns the empty string into T, which here is string itself.
                obj = (T)Convert.ChangeType(string.Empty, typeof(T));
            }
            else
            {
                obj = System.Activator.CreateInstance<T>();
            }
            return obj;
        }
        #endregion

        #region Metodos Auxiliares
        /// <summary>
        /// Returns a two-item range as "yyyy-MM-dd" text: item 0 is today shifted by mes months,
        /// item 1 is today, both in local time. A negative mes gives a start in the past, for
        /// example -3 for three months back. AddMonths clamps to the last day of a shorter month.
        /// </summary>
        public static string[] GetFechaDesdeHasta(int mes)
        {
            string[] fechas = new string[2];
            fechas[0] = DateTime.Now.AddMonths(mes).ToString("yyyy-MM-dd");
            fechas[1] = DateTime.Now.ToString("yyyy-MM-dd");
            return fechas;
        }

        /// <summary>
        /// Rounds decimal text to an int, half up, looking only at the first digit after the '.'.
        /// For example, "12.5" gives 13, "12.49" gives 12 and "7" gives 7. A comma as decimal
        /// separator is passed to int.Parse whole and throws FormatException.
        /// </summary>
        public static int ObtenerValor(string valorOriginal)
        {
            int valorObtenido = 0;

            if (valorOriginal.Contains("."))
            {
                // Only the first fractional digit decides the rounding; digits after it are never
                // read.
                if (int.Parse(valorOriginal.Split('.')[1].Substring(0, 1)) >= 5)
                {
                    valorObtenido = int.Parse(valorOriginal.Split('.')[0]) + 1;
                }
                else
                {
                    valorObtenido = int.Parse(valorOriginal.Split('.')[0]);
                }
            }
            else
            {
                valorObtenido = int.Parse(valorOriginal);
            }

            return valorObtenido;
        }
        #endregion

        #region Metodos Options Set
        /// <summary>
        /// Returns the integer value of the MarcaPracticaAjuste member whose Description text, or
        /// name when it has none, equals options, or null when none matches. The comparison is
        /// exact and case-sensitive.
        /// </summary>
        public static int? ObtenerOptionSetValue(string options)
        {
            int? result = null;
            // options must also parse as a MarcaPracticaAjuste member name or number, or
            // Enum.Parse throws ArgumentException before the loop runs.
            var optionsSetEnum = (MarcaPracticaAjuste)(int)Enum.Parse(typeof(MarcaPracticaAjuste), options);


            // The loop has no break, so if several members share the same description, the last
            // one in value order is returned.
            foreach (int enumerator in Enum.GetValues(typeof(MarcaPracticaAjuste)))
            {
                var current = (MarcaPracticaAjuste)enumerator;
                if (current.GetDescription() == options)
                {
                    result = enumerator;
                }
            }
            return result;
        }

        /// <summary>
        /// Parses a member name ignoring case, so "activo" and "ACTIVO" give the same member. A
        /// numeric string is accepted even if no member has that value, and unknown names throw
        /// ArgumentException.
        /// </summary>
        public static T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }
        #endregion
    }
}
