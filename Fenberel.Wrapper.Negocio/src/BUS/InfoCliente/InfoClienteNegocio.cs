/*
 * Fetches a client's current evaluation from a web service and turns it into an
 * InfoClienteResponse. ObtenerSitucionActual drives the flow: it logs the endpoint and passes an
 * empty request body to GestionarLlamadas. GestionarLlamadas calls the service through the base
 * repository's Ejecutar up to ten times, rebuilding the body with bureau re-call data until a
 * reply is accepted or no such data remains. MapearRespuesta then copies the outcome, or
 * substitutes an empty-service or unreachable-service event. Every method writes progress and
 * errors to the shared, optional DataLogInterno, and each log call is skipped when it is null.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.InfoCliente;
using Fenberel.Wrapper.Negocio.CRM;
using Serilog.Events;
using System;

namespace Fenberel.Wrapper.Negocio.BUS.InfoCliente
{
    /// <summary>
    /// Relies on BUSBaseRepository for the Ambiente configuration and for Ejecutar, which performs
    /// the actual service invocation in LlamadaAlServicio.
    /// </summary>
    public class InfoClienteNegocio : BUSBaseRepository
    {
        /// <summary>
        /// Null when the single-argument constructor is used, which is why nearly every use goes
        /// through the null-conditional operator or an explicit null check.
        /// </summary>
        private DataLogInterno DataLogInterno;

        /// <summary>
        /// Without a log object, all logging is skipped and ObtenerSitucionActual does not stamp a
        /// MessageId on its response.
        /// </summary>
        public InfoClienteNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }
        /// <summary>
        /// The log object is dereferenced without a null check here, so passing null throws a
        /// NullReferenceException.
        /// </summary>
        public InfoClienteNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
            // Servicio captures the URL as it is at construction time; later changes to
            // Ambiente.URL are not reflected in it.
            DataLogInterno.Servicio = Ambiente.URL;
        }
        public InfoClienteResponse ObtenerSitucionActual(EncabezadoBusRequest header, string IdPersona)
        {
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Inicio reglas de Negocio del servicio."), LogEventLevel.Information);

            InfoClienteResponse infoClienteResponse = new InfoClienteResponse();
            System.Xml.XmlDocument resultadoWS = new System.Xml.XmlDocument();

            string endPoint = string.Empty;
            string tipoPersona = "FISICA";

            if (tipoPersona == "JURIDICA")
            {
                Ambiente.URL = Ambiente.URL.Replace("v1", "v2");
                endPoint = Ambiente.URL;
            } else
                endPoint = Ambiente.URL;

            // Records the URL the calls will go to before any attempt is made, so a failed run
            // still shows which endpoint was used.
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(endPoint, TipoLog.URL), LogEventLevel.Information);

            try
            {
                string body = string.Empty;
                int version = 1;
                DatosClienteResponse datosClienteResponse = new DatosClienteResponse();

                // Version 1 selects how EvaluadorInfoCliente reads the reply; an empty body is
                // what the first attempt sends, and later attempts may append bureau data to it.
                datosClienteResponse = GestionarLlamadas(body, version);
                infoClienteResponse = MapearRespuesta(datosClienteResponse);

                if (tipoPersona == "JURIDICA")
                {
                    infoClienteResponse.Margenes.Lineas = FiltrarMargenesLineas(infoClienteResponse);
                }

            }
            catch (Exception ex)
            {
                // Most failures inside the call loop are already logged and absorbed by
                // GestionarLlamadas and LlamadaAlServicio, so this catch mainly sees errors raised
                // while mapping the response.
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(InfoClienteNegocio).Name}", TipoLog.Error), LogEventLevel.Error, ex);
                // Callers receive a plain Exception with the same message; the original exception
                // type is only available through InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs on both success and failure so the response always carries the log message
                // id; it assumes QUATEVOResultadoOperacion is not null.
                if (DataLogInterno != null) infoClienteResponse.QUATEVOResultadoOperacion.MessageId = DataLogInterno.objLogueo.MessageId;

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Fin reglas de Negocio del servicio."), LogEventLevel.Information);
            }

            return infoClienteResponse;
        }

        /// <summary>
        /// Keeps only credit lines that have a positive MontoCalificado and at least one sub-line,
        /// and trims their sub-lines to those with a positive MontoCalificado. For example, line A
        /// with MontoCalificado 100 and sub-lines of 0 and 50 is returned with only the 50
        /// sub-line; line B without sub-lines is dropped; line C with MontoCalificado 0 is dropped.
        /// </summary>
        private MargenesLinea[] FiltrarMargenesLineas(InfoClienteResponse infoClienteResponse)
        {
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Inicio FiltrarMargenesLineas para JURIDICA."), LogEventLevel.Information);

            MargenesLinea[] margenesLinea = new MargenesLinea[0];

            try
            {
                System.Collections.Generic.List<MargenesLinea> listMargenesLineas = new System.Collections.Generic.List<MargenesLinea>();

                MargenesLinea lineaAux = new MargenesLinea();

                // Array.FindAll throws ArgumentNullException when Lineas is null; the catch below
                // absorbs that and the method returns an empty array.
                MargenesLinea[] linesWithSubLine = Array.FindAll(infoClienteResponse.Margenes.Lineas, c => c.SubLineas != null && c.SubLineas.Length > 0);

                for (int x = 0; x < linesWithSubLine.Length; x++)
                {
                    lineaAux = new MargenesLinea();
                    // A line is still kept when all of its sub-lines have MontoCalificado 0, and
                    // it then carries an empty SubLineas array.
                    if (linesWithSubLine[x].MontoCalificado > 0 && linesWithSubLine[x].SubLineas != null)
                    {   
                        // Builds a new MargenesLinea instead of changing the original, so the
                        // input response's sub-line arrays are left untouched.
                        lineaAux.SubLineas = Array.FindAll(linesWithSubLine[x].SubLineas, sl => sl.MontoCalificado > 0);
                        
                        lineaAux.Codigo = linesWithSubLine[x].Codigo;
                        lineaAux.Descripcion = linesWithSubLine[x].Descripcion;
                        lineaAux.Moneda = linesWithSubLine[x].Moneda;
                        lineaAux.MontoCalificado = linesWithSubLine[x].MontoCalificado;
                        lineaAux.MontoDisponible = linesWithSubLine[x].MontoDisponible;

                        listMargenesLineas.Add(lineaAux);
                    }
                }

                // When nothing qualifies, the zero-length array from the start is returned, so
                // callers get an empty array rather than null.
                if (listMargenesLineas.Count > 0)
                {
                    margenesLinea = new MargenesLinea[listMargenesLineas.Count];

                    for (int x = 0; x < listMargenesLineas.Count; x++)
                    {
                        margenesLinea[x] = listMargenesLineas[x];
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged but not rethrown, so the caller receives the array as it
                // stands, normally the empty one.
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(InfoClienteNegocio).Name}", TipoLog.Error), LogEventLevel.Error, ex);
            }
            finally
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Fin FiltrarMargenesLineas para JURIDICA."), LogEventLevel.Information);
            }

            return margenesLinea;
        }

        /// <summary>
        /// Looks up the CRM account whose accountnumber equals IdPersona and returns the display
        /// name of its mcs_tipopersonaid reference, or an empty string when no reference comes
        /// back.
        /// </summary>
        private string ObtenerTipoPersona(string IdPersona)
        {
            string TipoPersona = string.Empty;
            Microsoft.Xrm.Sdk.EntityReference entityReference = new Microsoft.Xrm.Sdk.EntityReference();
            CRMGenericoNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, Microsoft.Xrm.Sdk.EntityCollection> entidadPersona = new CRMGenericoNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, Microsoft.Xrm.Sdk.EntityCollection>();

            entityReference = entidadPersona.ObtenerValorDeEntidad("account", "accountnumber", "mcs_tipopersonaid", IdPersona, true);

            if (entityReference != null)
                TipoPersona = entityReference.Name;

            return TipoPersona;
        }

        /// <summary>
        /// Loads the person's data from CRM as a FISICA request or, for any other type, a JURIDICA
        /// request. It then attaches one requested product with subsystem "5", credit evaluation
        /// required and the force-offer mark off; FISICA sends single spaces for the product codes,
        /// JURIDICA sends empty strings.
        /// </summary>
        private object ObtenerRequestCRM(string IdPersona, int numeroSucursal, string tipoPersona)
        {
            object objEvaluarClienteRequest = null;

            try
            {
                EntidadPersonaNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, Microsoft.Xrm.Sdk.EntityCollection> entidadPersona = new EntidadPersonaNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, Microsoft.Xrm.Sdk.EntityCollection>();

                if (tipoPersona == "FISICA")
                {
                    EvaluarClienteFisicaRequest evaluarClienteRequest = new EvaluarClienteFisicaRequest();
                    evaluarClienteRequest = (EvaluarClienteFisicaRequest) entidadPersona.ObtenerDatosPersonas(IdPersona, "FISICA", numeroSucursal);

                    evaluarClienteRequest.Datos.ProductosSolicitados = new ProductosSolicitados();
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado = new ProductoSolicitado();
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.CodigoModificador = " ";
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.CodigoProducto = " ";
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.CodigoSubProducto = " ";
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.CodigoSubSistema = "5";
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.ForzarOferta = new ForzarOferta();
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.ForzarOferta.RequiereEvaluacionCrediticia = true;
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.ForzarOferta.MarcaFuerzaOferta = false;

                    Tenencias tenencias = new Tenencias();
                    tenencias.Tenencia = new Tenencia();

                    objEvaluarClienteRequest = evaluarClienteRequest;
                }
                else
                {
                    EvaluarClienteJuridicaRequest evaluarClienteRequest = new EvaluarClienteJuridicaRequest();
                    evaluarClienteRequest = (EvaluarClienteJuridicaRequest)entidadPersona.ObtenerDatosPersonas(IdPersona, "JURIDICA", numeroSucursal);

                    evaluarClienteRequest.Datos.ProductosSolicitados = new ProductosSolicitados();
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado = new ProductoSolicitado();
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.CodigoModificador = string.Empty;
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.CodigoProducto = string.Empty;
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.CodigoSubProducto = string.Empty;
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.CodigoSubSistema = "5";
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.ForzarOferta = new ForzarOferta();
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.ForzarOferta.RequiereEvaluacionCrediticia = true;
                    evaluarClienteRequest.Datos.ProductosSolicitados.ProductoSolicitado.ForzarOferta.MarcaFuerzaOferta = false;

                    Tenencias tenencias = new Tenencias();
                    tenencias.Tenencia = new Tenencia();

                    objEvaluarClienteRequest = evaluarClienteRequest;
                }
            }
            catch (Exception ex)
            {
                // Keeps the full exception text, including the stack trace, in the log object's
                // Error before wrapping and rethrowing.
                if (DataLogInterno != null) DataLogInterno.Error = ex.ToString();
                throw new Exception(ex.Message, ex);
            }

            return objEvaluarClienteRequest;
        }

        /// <summary>
        /// A null input becomes a ServicioIncomunicado event response. A reply with neither a
        /// Dictamen nor Margenes becomes a ServicioVacio event response. Anything else has its
        /// operation result, Dictamen and Margenes copied over.
        /// </summary>
        private InfoClienteResponse MapearRespuesta(DatosClienteResponse datosClienteResponse)
        {
            InfoClienteResponse infoClienteResponse = new InfoClienteResponse();

            if (datosClienteResponse != null)
            {
                // ResultadoEvaluacion is read without a null check, so it must be present whenever
                // the response object is non-null.
                if(datosClienteResponse.ResultadoEvaluacion.Dictamen == null && datosClienteResponse.Margenes == null)
                {
                    infoClienteResponse = new InfoClienteResponse(new Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.ServicioVacio));
                }
                else
                {
                    infoClienteResponse.QUATEVOResultadoOperacion = datosClienteResponse.ResultadoOperacion;
                    infoClienteResponse.Dictamen = datosClienteResponse.ResultadoEvaluacion.Dictamen;
                    infoClienteResponse.Margenes = datosClienteResponse.Margenes;
                }
            }
            else
            {
                infoClienteResponse = new InfoClienteResponse(new Evento(Fenberel.Wrapper.Entidades.Enums.TipoEventoEnum.ServicioIncomunicado));
            }


            return infoClienteResponse;
        }

        /// <summary>
        /// Calls the service repeatedly until a reply passes the acceptance check, the reply offers
        /// no bureau re-call data, or ten attempts are used. After each rejected attempt, it
        /// appends the bureau data from that reply to the next request body.
        /// </summary>
        private DatosClienteResponse GestionarLlamadas(string body, int version)
        {
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio de GestionarLlamadas del servicio."), LogEventLevel.Information);

            DatosClienteResponse datosClienteResponse = new DatosClienteResponse();

            // When every attempt is rejected and bureau data keeps arriving, the loop makes 10
            // calls and sleeps 10 times, about 40 seconds of waiting on top of the calls
            // themselves.
            int maxIntentos = 10;
            int esperaSegundos = 4000; //4 segundos

            // body2 is what is actually sent, while body stays as the base that each rebuilt
            // request starts from.
            string body2 = body;

            try
            {
                for (int intento = 0; intento < maxIntentos; intento++)
                {
                    System.Xml.XmlDocument LlamadaXML = LlamadaAlServicio(body2, intento);

                    DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Analiza la respuesta del servicio, intento: {intento.ToString()}"), LogEventLevel.Information);

                    EvaluadorInfoCliente Info = new EvaluadorInfoCliente(LlamadaXML, version);
                    datosClienteResponse = new DatosClienteResponse();

                    Info.Evaluar(datosClienteResponse);

                    // Accepted only when the operation code is "00" with severity "OK" and a
                    // Dictamen exists whose code is not "BUREAU"; a BUREAU dictamen means the
                    // service wants another round with bureau data.
                    if (datosClienteResponse != null && datosClienteResponse.ResultadoOperacion.Codigo == "00" && datosClienteResponse.ResultadoOperacion.Severidad == "OK"
                        && datosClienteResponse.ResultadoEvaluacion != null && datosClienteResponse.ResultadoEvaluacion.Dictamen != null
                        && datosClienteResponse.ResultadoEvaluacion.Dictamen.Codigo != "BUREAU")
                    {
                        DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Respuesta del servicio exitoso en Reintento: {intento.ToString()}"), LogEventLevel.Information);

                        break;
                    }
                    else
                    {
                        DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Inicio Mapeo de Datos de Rellamada para Reintento: {intento.ToString()}"), LogEventLevel.Information);

                        System.Xml.XmlDocument output = new System.Xml.XmlDocument();
                        // Loads a fresh document from the same XML so the second evaluator, run in
                        // re-call mode, parses its own copy of the reply.
                        output.LoadXml(LlamadaXML.InnerXml);

                        DatosClienteResponse datosClienteResponseRellamada = new DatosClienteResponse();
                        EvaluadorInfoCliente InfoRellamada = new EvaluadorInfoCliente(output, 1);
                        InfoRellamada.Evaluar(datosClienteResponseRellamada, true);

                        DatosRellamada datosRellamada = datosClienteResponseRellamada.DatosRellamada;

                        // InfoBureaus is read for its Length, so the re-call parse must leave it
                        // non-null; an empty array ends the loop with the last rejected reply as
                        // the result.
                        if (datosRellamada.InfoBureaus.Length != 0)
                        {
                            string serializedInfoBureaus = Misc.Serializar<DatosRellamada>(datosRellamada, "http://ws.proveedor.example/webservices/accionesevaluacioncliente/evaluarclienterequest/1_0_0", "_0");
                            // Rebuilt from the original body rather than from body2, so each retry
                            // carries only the latest reply's bureau data instead of piling up
                            // earlier rounds. If the closing ProductosSolicitados tag is absent,
                            // Replace leaves the body unchanged.
                            body2 = body.Replace("</_0:ProductosSolicitados>", $"</_0:ProductosSolicitados>{Environment.NewLine}{serializedInfoBureaus}");


                            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(body2, TipoLog.BODY), LogEventLevel.Information);

                            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Fin Mapeo de Datos de Rellamada para Reintento: {intento.ToString()}"), LogEventLevel.Information);
                        }
                        else
                        {
                            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"No hay más Datos de Rellamada para Reintentar"), LogEventLevel.Information);

                            break;
                        }
                    }

                    DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Fin la respuesta del servicio, intento: {intento.ToString()}"), LogEventLevel.Information);
                    // Blocks the calling thread between attempts; the break statements above leave
                    // the loop before this line, so accepted or final replies return without
                    // waiting.
                    System.Threading.Thread.Sleep(esperaSegundos);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller gets whichever response the
                // loop last produced, which may be only partly filled.
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(InfoClienteNegocio).Name}", TipoLog.Error), LogEventLevel.Error, ex);
            }
            finally
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin de GestionarLlamadas del servicio."), LogEventLevel.Information);
            }

            return datosClienteResponse;
        }

        /// <summary>
        /// Performs one service invocation and logs the raw reply XML as the service response.
        /// </summary>
        private System.Xml.XmlDocument LlamadaAlServicio(string body, int intento)
        {
            System.Xml.XmlDocument resultadoWS = new System.Xml.XmlDocument();

            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Voy a ejecutar la invocación al servicio, intento: {intento.ToString()}"), LogEventLevel.Information);

                resultadoWS = base.Ejecutar(body);

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Finalicé la invocación al servicio, intento: {intento.ToString()}"), LogEventLevel.Information);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(resultadoWS.InnerXml, TipoLog.ResponseServicio), LogEventLevel.Information);

            }
            catch (Exception ex)
            {
                // A failed call is absorbed and an empty XmlDocument is returned, which
                // GestionarLlamadas then evaluates like any other reply.
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(InfoClienteNegocio).Name}", TipoLog.Error), LogEventLevel.Error, ex);
            }

            return resultadoWS;
        }

    }
}
