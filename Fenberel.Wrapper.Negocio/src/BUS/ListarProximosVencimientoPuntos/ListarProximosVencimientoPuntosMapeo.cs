/*
 * Turns the SOAP reply of the next-points-expiry listing into a
 * ListarProximosVencimientoPuntosResponse, filling the caller's object in place. EvaluarRespuesta
 * runs a fixed order: it reads the operation-result block and sets Exitoso, and only on an OK
 * severity does it map the Datos block and check for an empty list. Each Acumulaciones child is
 * mapped into Fechas, Puntos and Promocion, and Promocion goes one level further into Transaccion.
 * The parsed reply and the target response are held as instance state, so one instance serves one
 * reply.
 */
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos;
using Fenberel.Wrapper.Entidades.Enums;
using System;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.ListarProximosVencimientoPuntos
{
    public class ListarProximosVencimientoPuntosMapeo
    {
        /// <summary>
        /// Starts false and turns true only inside QUATEVOResultadoOperacion when the severity text
        /// is exactly OK; the caller reads it after EvaluarRespuesta to decide whether to keep the
        /// mapped response.
        /// </summary>
        public bool Exitoso { get; set; } = false;
        private XmlDocument _xmlDocumentResponse { get; set; }
        /// <summary>
        /// Set by EvaluarRespuesta before any other step; every private method writes into this
        /// object, so the caller sees the results through its own reference.
        /// </summary>
        private ListarProximosVencimientoPuntosResponse _response { get; set; }

        public ListarProximosVencimientoPuntosMapeo(XmlDocument xmlDocument)
        {
            _xmlDocumentResponse = xmlDocument;
        }

        public void EvaluarRespuesta(ListarProximosVencimientoPuntosResponse response)
        {
            _response = response;
            // Must run first, because Datos is skipped for any reply whose severity is not OK,
            // leaving ProximosVencimientos untouched.
            QUATEVOResultadoOperacion();
            if (Exitoso)
            {
                Datos();
                EvaluarSinDatos();
            }
        }

        private void Datos()
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            nsmgr.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            nsmgr.AddNamespace("_0", "http://ws.servicios.example/webservices/consultacontratofidelizacion/listarproximosvencimientopuntosresponse/1_0_0");
            nsmgr.AddNamespace("_01", "http://ws.servicios.example/webservices/globales/bgbaresultadooperacion/2_0_0");

            // Mapping starts at the first Datos element anywhere in the reply; if it is missing or
            // has no children, ProximosVencimientos keeps its earlier value.
            XmlNode nodoDatos = _xmlDocumentResponse.SelectSingleNode("//_0:Datos", nsmgr);

            if (nodoDatos != null && nodoDatos.ChildNodes.Count > 0)
            {
                XmlNode nodoAcumulaciones = nodoDatos.SelectSingleNode("//_0:Acumulaciones", nsmgr);

                if (nodoAcumulaciones != null && nodoAcumulaciones.ChildNodes.Count > 0)
                {
                    // One slot per child node of Acumulaciones, filled in document order, so three
                    // children give an array of length three.
                    DatosAcumulacion[] datosAcumulacion = new DatosAcumulacion[nodoAcumulaciones.ChildNodes.Count];

                    for (int i = 0; i < nodoAcumulaciones.ChildNodes.Count; i++)
                    {
                        datosAcumulacion[i] = mapDatosAcumulacion(nodoAcumulaciones.ChildNodes[i]);
                    }

                    _response.ProximosVencimientos = new ListarProximosVencimientoPuntosResponseDatos();
                    _response.ProximosVencimientos.Acumulaciones = datosAcumulacion;
                }
            }
        }

        /// <summary>
        /// The XmlNode string indexer matches children by the qualified name written in the reply,
        /// so these lookups find elements only when the reply uses the _0 prefix; the namespace
        /// manager plays no part here. An absent child leaves the property at its default.
        /// </summary>
        private DatosAcumulacion mapDatosAcumulacion(XmlNode nodo)
        {
            DatosAcumulacion response = new DatosAcumulacion();

            if (nodo["_0:Fechas"] != null)
            {
                // InnerText joins the text of all descendants, so a Fechas element whose children
                // are all empty becomes null rather than an object of default dates.
                response.Fechas = String.IsNullOrEmpty(nodo["_0:Fechas"].InnerText) ? null : mapDatosAcumulacionFechas(nodo["_0:Fechas"]);
            }

            if (nodo["_0:Puntos"] != null)
            {
                response.Puntos = String.IsNullOrEmpty(nodo["_0:Puntos"].InnerText) ? null : mapDatosAcumulacionPuntos(nodo["_0:Puntos"]);
            }

            if (nodo["_0:Promocion"] != null)
            {
                response.Promocion = String.IsNullOrEmpty(nodo["_0:Promocion"].InnerText) ? null : mapDatosAcumulacionPromocion(nodo["_0:Promocion"]);
            }

            return response;
        }

        private DatosAcumulacionFechas mapDatosAcumulacionFechas(XmlNode nodo)
        {
            DatosAcumulacionFechas response = new DatosAcumulacionFechas();

            if (nodo["_0:Movimiento"] != null)
            {
                // Empty text maps to DateTime.MinValue; other text goes through DateTime.Parse
                // with the current culture, and text it cannot read throws FormatException out of
                // EvaluarRespuesta.
                response.Movimiento = String.IsNullOrEmpty(nodo["_0:Movimiento"].InnerText) ? DateTime.MinValue : DateTime.Parse(nodo["_0:Movimiento"].InnerText);
            }

            if (nodo["_0:Vencimiento"] != null)
            {
                response.Vencimiento = String.IsNullOrEmpty(nodo["_0:Vencimiento"].InnerText) ? DateTime.MinValue : DateTime.Parse(nodo["_0:Vencimiento"].InnerText);
            }

            return response;
        }

        private DatosAcumulacionPuntos mapDatosAcumulacionPuntos(XmlNode nodo)
        {
            DatosAcumulacionPuntos response = new DatosAcumulacionPuntos();

            if (nodo["_0:Movimiento"] != null)
            {
                // Empty text counts as 0 points; text such as 150 parses to 150, while a decimal
                // or non-numeric value makes Int32.Parse throw.
                response.Movimiento = String.IsNullOrEmpty(nodo["_0:Movimiento"].InnerText) ? 0 : Int32.Parse(nodo["_0:Movimiento"].InnerText);
            }

            if (nodo["_0:Usados"] != null)
            {
                response.Usados = String.IsNullOrEmpty(nodo["_0:Usados"].InnerText) ? 0 : Int32.Parse(nodo["_0:Usados"].InnerText);
            }

            if (nodo["_0:AVencer"] != null)
            {
                response.AVencer = String.IsNullOrEmpty(nodo["_0:AVencer"].InnerText) ? 0 : Int32.Parse(nodo["_0:AVencer"].InnerText);
            }

            return response;
        }

        private DatosAcumulacionPromocion mapDatosAcumulacionPromocion(XmlNode nodo)
        {
            DatosAcumulacionPromocion response = new DatosAcumulacionPromocion();

            if (nodo["_0:Id"] != null)
            {
                // Text fields fall back to String.Empty on empty text, whereas an empty
                // Transaccion element becomes null.
                response.Id = String.IsNullOrEmpty(nodo["_0:Id"].InnerText) ? String.Empty : nodo["_0:Id"].InnerText;
            }

            if (nodo["_0:Nombre"] != null)
            {
                response.Nombre = String.IsNullOrEmpty(nodo["_0:Nombre"].InnerText) ? String.Empty : nodo["_0:Nombre"].InnerText;
            }

            if (nodo["_0:Transaccion"] != null)
            {
                response.Transaccion = String.IsNullOrEmpty(nodo["_0:Transaccion"].InnerText) ? null : mapDatosAcumulacionPromocionTransaccion(nodo["_0:Transaccion"]);
            }

            return response;
        }

        private DatosAcumulacionPromocionTransaccion mapDatosAcumulacionPromocionTransaccion(XmlNode nodo)
        {
            DatosAcumulacionPromocionTransaccion response = new DatosAcumulacionPromocionTransaccion();

            if (nodo["_0:Id"] != null)
            {
                response.Id = String.IsNullOrEmpty(nodo["_0:Id"].InnerText) ? String.Empty : nodo["_0:Id"].InnerText;
            }

            if (nodo["_0:Tipo"] != null)
            {
                response.Tipo = String.IsNullOrEmpty(nodo["_0:Tipo"].InnerText) ? String.Empty : nodo["_0:Tipo"].InnerText;
            }

            if (nodo["_0:SubTipo"] != null)
            {
                response.SubTipo = String.IsNullOrEmpty(nodo["_0:SubTipo"].InnerText) ? String.Empty : nodo["_0:SubTipo"].InnerText;
            }

            if (nodo["_0:Motivo"] != null)
            {
                response.Motivo = String.IsNullOrEmpty(nodo["_0:Motivo"].InnerText) ? String.Empty : nodo["_0:Motivo"].InnerText;
            }

            if (nodo["_0:Leyenda"] != null)
            {
                response.Leyenda = String.IsNullOrEmpty(nodo["_0:Leyenda"].InnerText) ? String.Empty : nodo["_0:Leyenda"].InnerText;
            }

            return response;
        }

        private void QUATEVOResultadoOperacion()
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            nsmgr.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            nsmgr.AddNamespace("_0", "http://ws.servicios.example/webservices/consultacontratofidelizacion/listarproximosvencimientopuntosresponse/1_0_0");
            nsmgr.AddNamespace("_01", "http://ws.servicios.example/webservices/globales/bgbaresultadooperacion/2_0_0");

            XmlNode nodo = _xmlDocumentResponse.SelectSingleNode("//_01:QUATEVOResultadoOperacion", nsmgr);

            if (nodo != null)
            {
                if (nodo.ChildNodes.Count > 0)
                {
                    // Children are read by position, not by name: first as Severidad, second as
                    // Codigo, third as Descripcion, and all three are copied whatever the
                    // severity.
                    _response.QUATEVOResultadoOperacion.Severidad = nodo.ChildNodes[0].InnerText;
                    _response.QUATEVOResultadoOperacion.Codigo = nodo.ChildNodes[1].InnerText;
                    _response.QUATEVOResultadoOperacion.Descripcion = nodo.ChildNodes[2].InnerText;

                    // String equality here is ordinal and case-sensitive, so a severity of ok, or
                    // OK with surrounding spaces, leaves Exitoso false.
                    if (nodo.ChildNodes[0].InnerText == "OK")
                        Exitoso = true;
                }
            }
        }

        private void EvaluarSinDatos()
        {
            // Flags no data only when the Acumulaciones array exists with length zero; a null
            // container or null array sets no error.
            if (_response?.ProximosVencimientos != null && _response.ProximosVencimientos.Acumulaciones != null && _response.ProximosVencimientos.Acumulaciones.Length == 0)
            {
                _response.Errors = Funciones.MappearError(new Evento(TipoEventoEnum.SinDatos));
            }
        }
    }
}
