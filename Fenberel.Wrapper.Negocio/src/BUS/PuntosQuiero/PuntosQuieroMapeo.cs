/*
 * Maps the loyalty-contract lookup reply onto ObtenerContratoFidelizacionPorIdClienteResponse.
 * EvaluarRespuesta first copies the result block and decides success. Only on success does it
 * build the Datos tree node by node, and then EvaluarSinDatos turns missing points or a cancelled
 * contract into error entries. The order matters: EvaluarSinDatos inspects what Datos produced and
 * may clear it again. Nested elements are read by their literal _0-prefixed names, and empty ones
 * map to null, an empty string, zero or DateTime.MinValue depending on the field.
 */
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.BUS.PuntosQuiero;
using Serilog.Events;
using System;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.PuntosQuiero
{
    public class PuntosQuieroMapeo
    {
        #region [ Propiedades ]
        public bool Exitoso { get; set; } = false;
        private XmlDocument _xmlDocumentResponse { get; set; }
        private ObtenerContratoFidelizacionPorIdClienteResponse _response { get; set; }

        #endregion

        public PuntosQuieroMapeo(XmlDocument xmlDocument)
        {
            _xmlDocumentResponse = xmlDocument;
        }

        public void EvaluarRespuesta(ObtenerContratoFidelizacionPorIdClienteResponse response)
        {
            _response = response;
            QUATEVOResultadoOperacion();

            if (Exitoso)
            {
                Datos();
                EvaluarSinDatos();
            }
        }

        private void QUATEVOResultadoOperacion()
        {
            XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            xnm.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            xnm.AddNamespace("_0", "http://ws.ixdebex.com.ar/webservices/consultacontratofidelizacion/obtenercontratofidelizacionporidclienteresponse/4_0_0");
            xnm.AddNamespace("_01", "http://ws.ixdebex.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");

            XmlNode nodo = _xmlDocumentResponse.SelectSingleNode("//_01:QUATEVOResultadoOperacion", xnm);

            if (nodo != null)
            {
                // Children are read by position: the first is the severity, the second the code
                // and the third the description.
                if (nodo.ChildNodes.Count > 0)
                {
                    _response.QUATEVOResultadoOperacion.Severidad = nodo.ChildNodes[0].InnerText;
                    _response.QUATEVOResultadoOperacion.Codigo = nodo.ChildNodes[1].InnerText;
                    _response.QUATEVOResultadoOperacion.Descripcion = nodo.ChildNodes[2].InnerText;

                    // Success means severity OK, or severity INFO with code 01 or 02. For example,
                    // INFO with 03, or ERROR with 00, leaves Exitoso false and skips Datos and
                    // EvaluarSinDatos.
                    if (nodo.ChildNodes[0].InnerText == "OK" || (nodo.ChildNodes[0].InnerText == "INFO" && (nodo.ChildNodes[1].InnerText == "01" || nodo.ChildNodes[1].InnerText == "02")))
                    {
                        Exitoso = true;
                    }
                }
            }
        }

        #region [ Evaluar No Success ]

        private void EvaluarSinDatos()
        {
            // When a contract is present but has no points, the "information not available" error
            // is attached and the mapped data is kept.
            if (_response != null && _response.Datos != null && _response.Datos.ContratoFidelizacion != null && _response.Datos.ContratoFidelizacion.Puntos == null)
            {
                _response.Errors = Entidades.Funciones.MappearError(new Entidades.Evento(Entidades.Enums.TipoEventoEnum.PuntosQuieroInformacionNoDisponible));
            }

            // INFO 01 and 02 counted as success above, but here they become a contract-cancelled
            // error. That error overwrites any Errors set just before and discards the mapped
            // Datos.
            if (_response.QUATEVOResultadoOperacion.Severidad == "INFO" && (_response.QUATEVOResultadoOperacion.Codigo == "01" || _response.QUATEVOResultadoOperacion.Codigo == "02"))
            {
                _response.Errors = Entidades.Funciones.MappearError(Entidades.Enums.TipoEventoEnum.PuntosQuieroContratoCancelado);
                _response.Datos = null;
            }
        }

        #endregion

        private void Datos()
        {
            XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            xnm.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            xnm.AddNamespace("_0", "http://ws.ixdebex.com.ar/webservices/consultacontratofidelizacion/obtenercontratofidelizacionporidclienteresponse/4_0_0");
            xnm.AddNamespace("_01", "http://ws.ixdebex.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");

            XmlNode nodoDatos = _xmlDocumentResponse.SelectSingleNode("//_0:Datos", xnm);

            // When the Datos node is missing or has no children, _response.Datos is not assigned.
            if (nodoDatos != null && nodoDatos.ChildNodes.Count > 0)
            {
                Datos Datos = new Datos();
                Datos = mapDatos(nodoDatos);

                _response.Datos = Datos;
            }
        }

        #region [ mappeo Consumo ]

        private Datos mapDatos(XmlNode nodo)
        {
            Datos Datos = new Datos();
            if (nodo["_0:ContratoFidelizacion"] != null)
            {
                // InnerText includes all descendant text, so a contract element with no text
                // anywhere inside maps to null. A missing element leaves the property at its
                // default.
                Datos.ContratoFidelizacion = string.IsNullOrEmpty(nodo["_0:ContratoFidelizacion"].InnerText) ? null : mapDatosContratoFidelizacion(nodo["_0:ContratoFidelizacion"]);
            }

            return Datos;
        }
        private DatosContratoFidelizacion mapDatosContratoFidelizacion(XmlNode nodo)
        {
            DatosContratoFidelizacion ContratoFidelizacion = new DatosContratoFidelizacion();
            if (nodo["_0:IdContrato"] != null)
            {
                ContratoFidelizacion.IdContrato = string.IsNullOrEmpty(nodo["_0:IdContrato"].InnerText) ? string.Empty : nodo["_0:IdContrato"].InnerText;
            }
            if (nodo["_0:Estado"] != null)
            {
                ContratoFidelizacion.Estado = string.IsNullOrEmpty(nodo["_0:Estado"].InnerText) ? string.Empty : nodo["_0:Estado"].InnerText;
            }

            if (nodo["_0:Puntos"] != null)
            {
                ContratoFidelizacion.Puntos = string.IsNullOrEmpty(nodo["_0:Puntos"].InnerText) ? null : mapDatosContratoFidelizacionPuntos(nodo["_0:Puntos"]);
            }

            return ContratoFidelizacion;
        }

        private DatosContratoFidelizacionPuntos mapDatosContratoFidelizacionPuntos(XmlNode nodo)
        {
            DatosContratoFidelizacionPuntos Puntos = new DatosContratoFidelizacionPuntos();
            if (nodo["_0:Calificacion"] != null)
            {
                // Empty text gives 0; other text goes through int.Parse, which throws on
                // non-integer text such as "12.5", and that exception leaves EvaluarRespuesta.
                Puntos.Calificacion = string.IsNullOrEmpty(nodo["_0:Calificacion"].InnerText) ? 0 : int.Parse(nodo["_0:Calificacion"].InnerText);
            }

            if (nodo["_0:Disponibles"] != null)
            {
                Puntos.Disponibles = string.IsNullOrEmpty(nodo["_0:Disponibles"].InnerText) ? 0 : int.Parse(nodo["_0:Disponibles"].InnerText);
            }

            if (nodo["_0:Total"] != null)
            {
                Puntos.Total = string.IsNullOrEmpty(nodo["_0:Total"].InnerText) ? 0 : int.Parse(nodo["_0:Total"].InnerText);
            }

            if (nodo["_0:Vencimiento"] != null)
            {
                Puntos.Vencimiento = string.IsNullOrEmpty(nodo["_0:Vencimiento"].InnerText) ? null : mapDatosContratoFidelizacionPuntosVencimiento(nodo["_0:Vencimiento"]);
            }

            return Puntos;
        }

        private DatosContratoFidelizacionPuntosVencimiento mapDatosContratoFidelizacionPuntosVencimiento(XmlNode nodo)
        {
            DatosContratoFidelizacionPuntosVencimiento Vencimiento = new DatosContratoFidelizacionPuntosVencimiento();
            if (nodo["_0:FechaInactividad"] != null)
            {
                // Dates are parsed with DateTime.Parse under the current culture; empty text maps
                // to DateTime.MinValue, not null.
                Vencimiento.FechaInactividad = string.IsNullOrEmpty(nodo["_0:FechaInactividad"].InnerText) ? DateTime.MinValue : DateTime.Parse(nodo["_0:FechaInactividad"].InnerText);
            }

            if (nodo["_0:FechaProximoVencimiento"] != null)
            {
                Vencimiento.FechaProximoVencimiento = string.IsNullOrEmpty(nodo["_0:FechaProximoVencimiento"].InnerText) ? DateTime.MinValue : DateTime.Parse(nodo["_0:FechaProximoVencimiento"].InnerText);
            }

            if (nodo["_0:PuntosAVencer"] != null)
            {
                Vencimiento.PuntosAVencer = string.IsNullOrEmpty(nodo["_0:PuntosAVencer"].InnerText) ? 0 : int.Parse(nodo["_0:PuntosAVencer"].InnerText);
            }

            return Vencimiento;
        }

        #endregion
    }
}
