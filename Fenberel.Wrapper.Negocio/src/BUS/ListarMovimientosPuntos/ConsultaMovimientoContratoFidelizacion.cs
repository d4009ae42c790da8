/*
 * Builds a request for the loyalty-points movement listing from a configured envelope template,
 * sends it, and turns the XML reply into a ListarMovimientosPuntosResponse.
 * ConsultaMovimientoContratoFidelizacion fills the template's placeholders, calls Ejecutar, and
 * hands the reply document to ConsultaMovimientoContratoFidelizacionMapeo, logging each step
 * through DataLogInterno. The mapper is built with the reply and then given the response to fill
 * through EvaluarRespuesta. That method first reads the operation result and maps movements only
 * when its severity is "OK". The movement mapping walks the reply top-down, one private method per
 * nested element, and leaves absent elements unset while turning empty ones into an empty string,
 * zero, DateTime.MinValue or null. When the result is not "OK", the caller swaps the filled
 * response for a business-error response that keeps the operation result.
 */
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos;
using Fenberel.Wrapper.Entidades.Enums;
using System.Xml;
using Fenberel.Core.Services;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using Fenberel.Core.Helpers;
using Serilog.Events;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.Log;

namespace Fenberel.Wrapper.Negocio.BUS.ListarMovimientosPuntos
{
    /// <summary>
    /// Holds the reply document and the response being filled, and every private method shares
    /// both, so EvaluarRespuesta has to be called before any of them can run. One instance serves
    /// one reply.
    /// </summary>
    public class ConsultaMovimientoContratoFidelizacionMapeo
    {
        private XmlDocument _xmlDocumentResponse { get; set; }
        private ListarMovimientosPuntosResponse _response { get; set; }

        /// <summary>
        /// Set to true only by QUATEVOResultadoOperacion when the reply's severity is exactly "OK".
        /// It stays false when the result node is missing or has no children, and the caller reads
        /// it to decide whether to replace the response with a business error.
        /// </summary>
        public bool Exitoso { get; set; } = false;

        public ConsultaMovimientoContratoFidelizacionMapeo(XmlDocument xmlDocument)
        {
            _xmlDocumentResponse = xmlDocument;
        }

        /// <summary>
        /// Writes into the response passed in rather than returning one. Movements are mapped only
        /// on success, and EvaluarSinDatos runs after Datos because it checks the list that Datos
        /// builds.
        /// </summary>
        public void EvaluarRespuesta(ListarMovimientosPuntosResponse response)
        {
            _response = response;

            QUATEVOResultadoOperacion();
            if (Exitoso)
            {
                Datos();
                EvaluarSinDatos();
            }
        }
        /// <summary>
        /// Copies severity, code and description from the operation result into the response by
        /// reading children at positions 0, 1 and 2, so the reply must list them in that order. The
        /// comparison with "OK" is exact and case-sensitive, so "ok" leaves Exitoso false. When the
        /// node is absent or has no children, nothing is written and Exitoso stays false.
        /// </summary>
        private void QUATEVOResultadoOperacion()
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            nsmgr.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            nsmgr.AddNamespace("_0", "http://ws.bancofenberel.com.ar/webservices/consultacontratofidelizacion/obtenercontratofidelizacionporidclienteresponse/4_0_0");
            nsmgr.AddNamespace("_01", "http://ws.bancofenberel.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");

            // The leading // searches the whole document, so the result node is found at any depth
            // inside the SOAP envelope; only the _01 prefix is used by this query.
            XmlNode nodoQUATEVOResultadoOperacion = _xmlDocumentResponse.SelectSingleNode("//_01:QUATEVOResultadoOperacion", nsmgr);

            if (nodoQUATEVOResultadoOperacion != null)
            {
                if (nodoQUATEVOResultadoOperacion.ChildNodes.Count > 0)
                {
                    _response.QUATEVOResultadoOperacion.Severidad = nodoQUATEVOResultadoOperacion.ChildNodes[0].InnerText;
                    _response.QUATEVOResultadoOperacion.Codigo = nodoQUATEVOResultadoOperacion.ChildNodes[1].InnerText;
                    _response.QUATEVOResultadoOperacion.Descripcion = nodoQUATEVOResultadoOperacion.ChildNodes[2].InnerText;

                    if (nodoQUATEVOResultadoOperacion.ChildNodes[0].InnerText == "OK")
                    {
                        Exitoso = true;
                    }
                }
            }
        }

        /// <summary>
        /// Flags an empty result as a no-data error. It fires only when a movement list exists and
        /// holds zero items, which is what Datos produces when Datos has children but Movimientos
        /// has none. A null Datos or a null list leaves Errors untouched.
        /// </summary>
        private void EvaluarSinDatos()
        {
            if (_response != null && _response.Datos != null && _response.Datos.Movimientos!=null && _response.Datos.Movimientos.Count == 0)
            {
                _response.Errors = Funciones.MappearError(new Evento(TipoEventoEnum.SinDatos));
            }
        }

        /// <summary>
        /// Builds the movement list from the reply's Datos element. A Movimientos element with N
        /// children yields N movements in document order, so three children give a list of three. A
        /// new Datos object replaces any existing one before the list is assigned.
        /// </summary>
        private void Datos()
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            nsmgr.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            nsmgr.AddNamespace("_0", "http://ws.bancofenberel.com.ar/webservices/consultamovimientocontratofidelizacion/listarmovimientospuntosresponse/1_0_0");
            nsmgr.AddNamespace("_01", "http://ws.bancofenberel.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");

            XmlNode nodoDatos = _xmlDocumentResponse.SelectSingleNode("//_0:Datos", nsmgr);
            if (nodoDatos != null && nodoDatos.ChildNodes.Count > 0)
            {
                // The XPath starts with //, so although it is run from nodoDatos it searches from
                // the document root and returns the first Movimientos element anywhere in the
                // reply.
                XmlNode nodoMovimientos = nodoDatos.SelectSingleNode("//_0:Movimientos", nsmgr);
                if (nodoMovimientos != null && nodoMovimientos.ChildNodes.Count>0)
                {
                    List<DatosMovimiento> movimientos = new List<DatosMovimiento>();
                    for (int i = 0; i < nodoMovimientos.ChildNodes.Count; i++)
                    {
                        // Every child node is mapped whatever its name, so each child of
                        // Movimientos counts as one movement.
                        movimientos.Add(mapDatosMovimientos(nodoMovimientos.ChildNodes[i]));
                    }
                    _response.Datos = new Datos();
                    _response.Datos.Movimientos = movimientos;
                }
                else
                {
                    // With no movement children the list is set to empty rather than left null,
                    // which is the case EvaluarSinDatos reports as no data.
                    _response.Datos.Movimientos = new List<DatosMovimiento>();
                }
            }
        }

        /// <summary>
        /// Maps one movement. XmlNode's string indexer matches child elements by qualified name, so
        /// these lookups depend on the reply using the literal prefix _0, not on the namespace
        /// manager. Text fields map an empty element to string.Empty. Nested groups are mapped only
        /// when their InnerText, which joins all descendant text, is non-empty, so a group whose
        /// children are all empty becomes null.
        /// </summary>
        private DatosMovimiento mapDatosMovimientos(XmlNode nodo)
        {
            DatosMovimiento datosMovimientocs = new DatosMovimiento();

            if (nodo["_0:Id"] != null)
            {
                datosMovimientocs.Id = string.IsNullOrEmpty(nodo["_0:Id"].InnerText) ? string.Empty : nodo["_0:Id"].InnerText;
            }

            if (nodo["_0:Fechas"] != null)
            {
                // If a date inside Fechas cannot be parsed, the exception leaves this method and
                // reaches the catch in ListarMovimientosPuntos, which logs it and rethrows.
                datosMovimientocs.Fechas = string.IsNullOrEmpty(nodo["_0:Fechas"].InnerText) ? null : mapDatosMovimientoFechas(nodo["_0:Fechas"]);
            }

            if (nodo["_0:Tipo"] != null)
            {
                datosMovimientocs.Tipo = string.IsNullOrEmpty(nodo["_0:Tipo"].InnerText) ? string.Empty : nodo["_0:Tipo"].InnerText;
            }

            if (nodo["_0:SubTipo"] != null)
            {
                datosMovimientocs.SubTipo = string.IsNullOrEmpty(nodo["_0:SubTipo"].InnerText) ? string.Empty : nodo["_0:SubTipo"].InnerText;
            }

            if (nodo["_0:Motivo"] != null)
            {
                datosMovimientocs.Motivo = string.IsNullOrEmpty(nodo["_0:Motivo"].InnerText) ? string.Empty : nodo["_0:Motivo"].InnerText;
            }

            if (nodo["_0:Leyenda"] != null)
            {
                datosMovimientocs.Leyenda = string.IsNullOrEmpty(nodo["_0:Leyenda"].InnerText) ? string.Empty : nodo["_0:Leyenda"].InnerText;
            }

            if (nodo["_0:ProductoOrigen"] != null)
            {
                datosMovimientocs.ProductoOrigen = string.IsNullOrEmpty(nodo["_0:ProductoOrigen"].InnerText) ? null : mapDatosMovimientoProductoOrigen(nodo["_0:ProductoOrigen"]);
            }

            if (nodo["_0:Monto"] != null)
            {
                datosMovimientocs.Monto = string.IsNullOrEmpty(nodo["_0:Monto"].InnerText) ? null : mapDatosMovimientoMonto(nodo["_0:Monto"]);
            }

            if (nodo["_0:Puntos"] != null)
            {
                datosMovimientocs.Puntos = string.IsNullOrEmpty(nodo["_0:Puntos"].InnerText) ? null : mapDatosMovimientoPuntos(nodo["_0:Puntos"]);
            }

            if (nodo["_0:Beneficio"] != null)
            {
                datosMovimientocs.Beneficio = string.IsNullOrEmpty(nodo["_0:Beneficio"].InnerText) ? null : mapDatosMovimientoBeneficio(nodo["_0:Beneficio"]);
            }

            return datosMovimientocs;
        }

        /// <summary>
        /// Dates are parsed with DateTime.Parse under the current culture, so the same text can be
        /// read differently on servers with different culture settings. An empty element maps to
        /// DateTime.MinValue, and unparsable text throws a FormatException.
        /// </summary>
        private DatosMovimientoFechas mapDatosMovimientoFechas(XmlNode nodo)
        {
            DatosMovimientoFechas datosMovimientoFechas = new DatosMovimientoFechas();

            if (nodo["_0:Creacion"] != null)
            {
                datosMovimientoFechas.Creacion = string.IsNullOrEmpty(nodo["_0:Creacion"].InnerText) ? DateTime.MinValue : DateTime.Parse(nodo["_0:Creacion"].InnerText);
            }

            if (nodo["_0:Procesamiento"] != null)
            {
                datosMovimientoFechas.Procesamiento = string.IsNullOrEmpty(nodo["_0:Procesamiento"].InnerText) ? DateTime.MinValue : DateTime.Parse(nodo["_0:Procesamiento"].InnerText);
            }

            return datosMovimientoFechas;
        }

        /// <summary>
        /// Only the IdProductoNV child is read; any other children of ProductoOrigen are ignored.
        /// </summary>
        private DatosMovimientoProductoOrigen mapDatosMovimientoProductoOrigen(XmlNode nodo)
        {
            DatosMovimientoProductoOrigen datosMovimientoProductoOrigen = new DatosMovimientoProductoOrigen();

            if (nodo["_0:IdProductoNV"] != null)
            {
                datosMovimientoProductoOrigen.IdProductoNV = string.IsNullOrEmpty(nodo["_0:IdProductoNV"].InnerText) ? null : mapDatosMovimientoProductoOrigenIdProductoNV(nodo["_0:IdProductoNV"]);
            }

            return datosMovimientoProductoOrigen;
        }

        /// <summary>
        /// CodigoSubsistema goes through int.Parse, so an empty element and "0" both give 0, and
        /// non-numeric or out-of-range text throws. NumeroCuenta stays a string, so leading zeros
        /// are kept: "00123" stays "00123".
        /// </summary>
        private DatosMovimientoProductoOrigenIdProductoNV mapDatosMovimientoProductoOrigenIdProductoNV(XmlNode nodo)
        {
            DatosMovimientoProductoOrigenIdProductoNV datosMovimientoProductoOrigenIdProductoNV = new DatosMovimientoProductoOrigenIdProductoNV();

            if (nodo["_0:CodigoSubsistema"] != null)
            {
                datosMovimientoProductoOrigenIdProductoNV.CodigoSubsistema = string.IsNullOrEmpty(nodo["_0:CodigoSubsistema"].InnerText) ? 0 : int.Parse(nodo["_0:CodigoSubsistema"].InnerText);
            }

            if (nodo["_0:NumeroCuenta"] != null)
            {
                datosMovimientoProductoOrigenIdProductoNV.NumeroCuenta = string.IsNullOrEmpty(nodo["_0:NumeroCuenta"].InnerText) ? string.Empty : nodo["_0:NumeroCuenta"].InnerText;
            }

            return datosMovimientoProductoOrigenIdProductoNV;
        }

        private DatosMovimientoMonto mapDatosMovimientoMonto(XmlNode nodo)
        {
            DatosMovimientoMonto datosMovimientoMonto = new DatosMovimientoMonto();

            if (nodo["_0:moneda"] != null)
            {
                datosMovimientoMonto.moneda = string.IsNullOrEmpty(nodo["_0:moneda"].InnerText) ? string.Empty : nodo["_0:moneda"].InnerText;
            }

            if (nodo["_0:Value"] != null)
            {
                // An empty amount maps to 0. decimal.Parse uses the invariant culture, so the
                // decimal separator in the reply is always a dot, whatever the server culture.
                // For example, "12.50" means twelve and a half.
                datosMovimientoMonto.Value = string.IsNullOrEmpty(nodo["_0:Value"].InnerText) ? 0.0m : decimal.Parse(nodo["_0:Value"].InnerText, CultureInfo.InvariantCulture);
            }

            return datosMovimientoMonto;
        }

        /// <summary>
        /// Credit, debit and balance are each parsed with int.Parse, and an empty element maps to
        /// 0, so a caller cannot tell an empty value from an explicit zero. A value beyond the int
        /// range, such as 3000000000, throws OverflowException and aborts the whole listing.
        /// </summary>
        private DatosMovimientoPuntos mapDatosMovimientoPuntos(XmlNode nodo)
        {
            DatosMovimientoPuntos datosMovimientoPuntos = new DatosMovimientoPuntos();

            if (nodo["_0:Credito"] != null)
            {
                datosMovimientoPuntos.Credito = string.IsNullOrEmpty(nodo["_0:Credito"].InnerText) ? 0 : int.Parse(nodo["_0:Credito"].InnerText);
            }

            if (nodo["_0:Debito"] != null)
            {
                datosMovimientoPuntos.Debito = string.IsNullOrEmpty(nodo["_0:Debito"].InnerText) ? 0 : int.Parse(nodo["_0:Debito"].InnerText);
            }

            if (nodo["_0:Saldo"] != null)
            {
                datosMovimientoPuntos.Saldo = string.IsNullOrEmpty(nodo["_0:Saldo"].InnerText) ? 0 : int.Parse(nodo["_0:Saldo"].InnerText);
            }

            return datosMovimientoPuntos;
        }

        /// <summary>
        /// Id, Nombre and Tipo are looked up only among this benefit node's own children, so they
        /// do not clash with the movement's Id and Tipo read in mapDatosMovimientos.
        /// </summary>
        private DatosMovimientoBeneficio mapDatosMovimientoBeneficio(XmlNode nodo)
        {
            DatosMovimientoBeneficio datosMovimientoBeneficio = new DatosMovimientoBeneficio();

            if (nodo["_0:Id"] != null)
            {
                datosMovimientoBeneficio.Id = string.IsNullOrEmpty(nodo["_0:Id"].InnerText) ? string.Empty : nodo["_0:Id"].InnerText;
            }

            if (nodo["_0:Nombre"] != null)
            {
                datosMovimientoBeneficio.Nombre = string.IsNullOrEmpty(nodo["_0:Nombre"].InnerText) ? string.Empty : nodo["_0:Nombre"].InnerText;
            }

            if (nodo["_0:Tipo"] != null)
            {
                datosMovimientoBeneficio.Tipo = string.IsNullOrEmpty(nodo["_0:Tipo"].InnerText) ? string.Empty : nodo["_0:Tipo"].InnerText;
            }

            if (nodo["_0:TipoJuego"] != null)
            {
                datosMovimientoBeneficio.TipoJuego = string.IsNullOrEmpty(nodo["_0:TipoJuego"].InnerText) ? string.Empty : nodo["_0:TipoJuego"].InnerText;
            }

            if (nodo["_0:Costos"] != null)
            {
                datosMovimientoBeneficio.Costos = string.IsNullOrEmpty(nodo["_0:Costos"].InnerText) ? null : mapDatosMovimientoBeneficioCostos(nodo["_0:Costos"]);
            }

            return datosMovimientoBeneficio;
        }

        /// <summary>
        /// The string indexer returns the first matching child, so when Costos holds several Costo
        /// elements only the first one is mapped.
        /// </summary>
        private DatosMovimientoBeneficioCostos mapDatosMovimientoBeneficioCostos(XmlNode nodo)
        {
            DatosMovimientoBeneficioCostos datosMovimientoBeneficioCostos = new DatosMovimientoBeneficioCostos();

            if (nodo["_0:Costo"] != null)
            {
                datosMovimientoBeneficioCostos.Costo = string.IsNullOrEmpty(nodo["_0:Costo"].InnerText) ? null : mapDatosMovimientoBeneficioCostosCosto(nodo["_0:Costo"]);
            }

            return datosMovimientoBeneficioCostos;
        }

        private DatosMovimientoBeneficioCostosCosto mapDatosMovimientoBeneficioCostosCosto(XmlNode nodo)
        {
            DatosMovimientoBeneficioCostosCosto datosMovimientoBeneficioCostosCosto = new DatosMovimientoBeneficioCostosCosto();

            if (nodo["_0:Proveedor"] != null)
            {
                datosMovimientoBeneficioCostosCosto.Proveedor = string.IsNullOrEmpty(nodo["_0:Proveedor"].InnerText) ? null : mapDatosMovimientoBeneficioCostosCostoProveedor(nodo["_0:Proveedor"]);
            }

            return datosMovimientoBeneficioCostosCosto;
        }

        /// <summary>
        /// Both provider fields stay text. An empty element maps to string.Empty, and an absent one
        /// leaves the property at its default.
        /// </summary>
        private DatosMovimientoBeneficioCostosCostoProveedor mapDatosMovimientoBeneficioCostosCostoProveedor(XmlNode nodo)
        {
            DatosMovimientoBeneficioCostosCostoProveedor datosMovimientoBeneficioCostosCostoProveedor = new DatosMovimientoBeneficioCostosCostoProveedor();

            if (nodo["_0:CodigoProductoProveedor"] != null)
            {
                datosMovimientoBeneficioCostosCostoProveedor.CodigoProductoProveedor = string.IsNullOrEmpty(nodo["_0:CodigoProductoProveedor"].InnerText) ? string.Empty : nodo["_0:CodigoProductoProveedor"].InnerText;
            }

            if (nodo["_0:Nombre"] != null)
            {
                datosMovimientoBeneficioCostosCostoProveedor.Nombre = string.IsNullOrEmpty(nodo["_0:Nombre"].InnerText) ? string.Empty : nodo["_0:Nombre"].InnerText;
            }

            return datosMovimientoBeneficioCostosCostoProveedor;
        }
    }

    /// <summary>
    /// Calls the points-movement service through the base repository's Ejecutar, using Ambiente for
    /// the URL and the request template.
    /// </summary>
    public class ConsultaMovimientoContratoFidelizacion:BUSBaseRepository
    {
        /// <summary>
        /// Per-request logger. ListarMovimientosPuntos writes to it from its first line, and only
        /// the two-argument constructor sets it.
        /// </summary>
        private DataLogInterno DataLogInterno;

        public ConsultaMovimientoContratoFidelizacion(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        /// <summary>
        /// Tags the logger with the service URL so every entry of this call can be traced to its
        /// endpoint.
        /// </summary>
        public ConsultaMovimientoContratoFidelizacion(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            DataLogInterno.Servicio = Ambiente.URL;
        }

        /// <summary>
        /// On success it returns the mapped response; otherwise it returns a business-error
        /// response carrying the reply's operation result. Any exception is logged and rethrown,
        /// wrapped in a new Exception with the same message. The finally block stamps the log
        /// MessageId on the response in every case, including when an exception is leaving the
        /// method.
        /// </summary>
        public ListarMovimientosPuntosResponse ListarMovimientosPuntos(EncabezadoBusRequest header, string IdContrato, string FechaDesde, string FechaHasta)
        {
            ListarMovimientosPuntosResponse response = new ListarMovimientosPuntosResponse();
            XmlDocument resultado = new XmlDocument();
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(Ambiente.URL, TipoLog.Request));
            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));
                // The template holds placeholders {0} to {3}. string.Replace is used instead of
                // string.Format, so any other braces in the XML template are left alone rather
                // than raising a FormatException.
                string input = Ambiente.Datosdeconfiguracion;
                // The header is inserted as already-serialized XML under the _01 prefix, so it is
                // not escaped like the other values.
                input = input.Replace("{0}", header.Serializar("http://ws.bancofenberel.com.ar/webservices/globales/bgbaheader/2_0_0", "_01"));
                // SecurityElement.Escape turns XML special characters into entities, so a value
                // such as "A&B" is inserted as "A&amp;B" and cannot alter the envelope's
                // structure.
                input = input.Replace("{1}", SecurityElement.Escape(IdContrato));
                input = input.Replace("{2}", SecurityElement.Escape(FechaDesde));
                input = input.Replace("{3}", SecurityElement.Escape(FechaHasta));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(input, TipoLog.General));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                // The raw reply is logged before mapping starts, so it is kept in the log even if
                // mapping throws.
                resultado = Ejecutar(input);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(resultado.InnerXml, TipoLog.Response));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Mapeo de respuesta del Servicio."));
                ConsultaMovimientoContratoFidelizacionMapeo mapeoService = new ConsultaMovimientoContratoFidelizacionMapeo(resultado);
                // Fills response in place. Afterwards, Exitoso tells whether the reply's severity
                // was "OK".
                mapeoService.EvaluarRespuesta(response);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin Mapeo de respuesta del Servicio."));

                if (!mapeoService.Exitoso)
                {
                    // Builds a fresh response from the ErrorDeNegocio event and passes along the
                    // operation result read from the reply, so the caller still sees the service's
                    // own severity, code and description.
                    response = new ListarMovimientosPuntosResponse(new Evento(TipoEventoEnum.ErrorDeNegocio), response.QUATEVOResultadoOperacion);
                }
            }
            catch (Exception e)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(string.Format("Error en {0}", typeof(ConsultaMovimientoContratoFidelizacion).Name), TipoLog.Error), LogEventLevel.Error, e);
                // The new exception keeps the original message and holds the original exception as
                // InnerException, so callers must look there to learn the original type.
                throw new Exception(e.Message, e);
            }
            finally
            {
                // This also runs while an exception is being rethrown. It relies on
                // QUATEVOResultadoOperacion being non-null on both the original and the
                // replacement response.
                response.QUATEVOResultadoOperacion.MessageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request));
            }
            return response;
        }
    }
}
