/*
 * Turns a credit-card movement listing reply into a MovimientosTarjetaCreditoResponse. A caller
 * builds the mapper with the reply document, calls EvaluarRespuesta with the response to fill, and
 * then reads Exitoso. The two private steps share the document and the response through private
 * properties. The operation result is checked first, and movements are mapped only when its
 * severity is "OK". Every movement field is copied as text, including dates and amounts, so no
 * parsing happens here.
 */
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.Tarjetas;
using System.Collections.Generic;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.Tarjetas
{
    /// <summary>
    /// One instance handles one reply, and Exitoso has no meaning until EvaluarRespuesta has run.
    /// </summary>
    public class TenenciaTarjetasMapeo
    {
        private XmlDocument _xmlDocumentResponse { get; set; }
        private MovimientosTarjetaCreditoResponse _movimientosTarjetaCreditoResponse { get; set; }

        public bool Exitoso { get; set; } = false;

        public TenenciaTarjetasMapeo(XmlDocument xmlDocument)
        {
            _xmlDocumentResponse = xmlDocument;
        }

        public void EvaluarRespuesta(MovimientosTarjetaCreditoResponse movimientosTarjetaCreditoResponse)
        {
            _movimientosTarjetaCreditoResponse = movimientosTarjetaCreditoResponse;

            QUATEVOResultadoOperacion();
            if (Exitoso) Datos();
        }

        /// <summary>
        /// Selects the Severidad element itself and reads its first child, which is its text node,
        /// so the check is for the exact text "OK". On success, Codigo and Severidad are set to the
        /// fixed values "00" and "OK" rather than copied from the reply, and Descripcion is not
        /// touched. On any other severity, or a missing element, the response is left unchanged and
        /// Exitoso stays false.
        /// </summary>
        private void QUATEVOResultadoOperacion()
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            nsmgr.AddNamespace("ns1", "http://ws.bancofenberel.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");

            XmlNode nodoSeveridad = _xmlDocumentResponse.SelectSingleNode("//ns1:QUATEVOResultadoOperacion/ns1:Severidad", nsmgr);

            if(nodoSeveridad != null)
            {
                if (nodoSeveridad.ChildNodes.Count > 0 && nodoSeveridad.ChildNodes[0].InnerText == "OK")
                {
                    _movimientosTarjetaCreditoResponse.QUATEVOResultadoOperacion.Codigo = "00";
                    _movimientosTarjetaCreditoResponse.QUATEVOResultadoOperacion.Severidad = "OK";
                    Exitoso = true;
                }
            }
        }

        /// <summary>
        /// Fills Movimientos only when both Datos and Movimientos have children. When there are
        /// none, the list is not created and keeps whatever value the response already had. The
        /// list is created afresh on each call, so a second call does not append to the first.
        /// </summary>
        private void Datos()
        {
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            nsmgr.AddNamespace("ns10", "http://ws.bancofenberel.com.ar/webservices/consultaindicadoresfcr/listarmovimientostarjetacreditoresponse/1_0_0");

            XmlNode nodoDatos = _xmlDocumentResponse.SelectSingleNode("//ns10:Datos", nsmgr);
            if (nodoDatos != null && nodoDatos.ChildNodes.Count > 0)
            {
                // The // prefix makes this search start at the document root rather than at
                // nodoDatos, and it returns the first Movimientos element in the reply.
                XmlNode nodoMovimientos = nodoDatos.SelectSingleNode("//ns10:Movimientos", nsmgr);
                if (nodoMovimientos != null)
                {
                    if (nodoMovimientos.ChildNodes.Count > 0)
                    {
                        _movimientosTarjetaCreditoResponse.Movimientos = new List<MovimientoTarjetaCredito>();
                        // Each child node becomes one MovimientoTarjetaCredito in document order,
                        // whatever the child element is named, so four children produce four
                        // entries.
                        for (int i = 0; i < nodoMovimientos.ChildNodes.Count; i++)
                        {
                            MovimientoTarjetaCredito tenenciaTC = new MovimientoTarjetaCredito();
                            MapeoMovimientoTarjetaCredito(tenenciaTC, nodoMovimientos.ChildNodes[i]);
                            _movimientosTarjetaCreditoResponse.Movimientos.Add(tenenciaTC);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills the movement passed in rather than returning one. The indexer matches by qualified
        /// name, so the reply must use the literal prefix ns10, even though the XPath queries
        /// resolve ns10 through the namespace manager. An absent element leaves the property at its
        /// default, and an empty one gives string.Empty.
        /// </summary>
        private void MapeoMovimientoTarjetaCredito(MovimientoTarjetaCredito movimientoTarjetaCredito, XmlNode movimiento)
        {
            if (movimiento["ns10:ConsumosGenuinos"] != null)
            {
                movimientoTarjetaCredito.ConsumosGenuinos = string.IsNullOrEmpty(movimiento["ns10:ConsumosGenuinos"].InnerText) ? string.Empty : movimiento["ns10:ConsumosGenuinos"].InnerText;
            }

            if (movimiento["ns10:CodigoAjuste"] != null)
            {
                movimientoTarjetaCredito.CodigoAjuste = string.IsNullOrEmpty(movimiento["ns10:CodigoAjuste"].InnerText) ? string.Empty : movimiento["ns10:CodigoAjuste"].InnerText;
            }

            // FechaCierre, and likewise FechaMovimiento and Importe below, stay as text in the
            // reply's own format; they are never converted to dates or numbers.
            if (movimiento["ns10:FechaCierre"] != null)
            {
                movimientoTarjetaCredito.FechaCierre = string.IsNullOrEmpty(movimiento["ns10:FechaCierre"].InnerText) ? string.Empty : movimiento["ns10:FechaCierre"].InnerText;
            }

            if (movimiento["ns10:MarcaTarjeta"] != null)
            {
                movimientoTarjetaCredito.MarcaTarjeta = string.IsNullOrEmpty(movimiento["ns10:MarcaTarjeta"].InnerText) ? string.Empty : movimiento["ns10:MarcaTarjeta"].InnerText;
            }

            if (movimiento["ns10:CuentaCredito"] != null)
            {
                movimientoTarjetaCredito.CuentaCredito = string.IsNullOrEmpty(movimiento["ns10:CuentaCredito"].InnerText) ? string.Empty : movimiento["ns10:CuentaCredito"].InnerText;
            }

            if (movimiento["ns10:NumeroPlastico"] != null)
            {
                movimientoTarjetaCredito.NumeroPlastico = string.IsNullOrEmpty(movimiento["ns10:NumeroPlastico"].InnerText) ? string.Empty : movimiento["ns10:NumeroPlastico"].InnerText;
            }

            if (movimiento["ns10:DescripcionMovimiento"] != null)
            {
                movimientoTarjetaCredito.DescripcionMovimiento = string.IsNullOrEmpty(movimiento["ns10:DescripcionMovimiento"].InnerText) ? string.Empty : movimiento["ns10:DescripcionMovimiento"].InnerText;
            }

            if (movimiento["ns10:RazonSocial"] != null)
            {
                movimientoTarjetaCredito.RazonSocial = string.IsNullOrEmpty(movimiento["ns10:RazonSocial"].InnerText) ? string.Empty : movimiento["ns10:RazonSocial"].InnerText;
            }

            if (movimiento["ns10:VisaRubro"] != null)
            {
                movimientoTarjetaCredito.VisaRubro = string.IsNullOrEmpty(movimiento["ns10:VisaRubro"].InnerText) ? string.Empty : movimiento["ns10:VisaRubro"].InnerText;
            }

            if (movimiento["ns10:CreditoDebito"] != null)
            {
                movimientoTarjetaCredito.CreditoDebito = string.IsNullOrEmpty(movimiento["ns10:CreditoDebito"].InnerText) ? string.Empty : movimiento["ns10:CreditoDebito"].InnerText;
            }

            if (movimiento["ns10:FechaMovimiento"] != null)
            {
                movimientoTarjetaCredito.FechaMovimiento = string.IsNullOrEmpty(movimiento["ns10:FechaMovimiento"].InnerText) ? string.Empty : movimiento["ns10:FechaMovimiento"].InnerText;
            }

            if (movimiento["ns10:Moneda"] != null)
            {
                movimientoTarjetaCredito.Moneda = string.IsNullOrEmpty(movimiento["ns10:Moneda"].InnerText) ? string.Empty : movimiento["ns10:Moneda"].InnerText;
            }

            if (movimiento["ns10:Importe"] != null)
            {
                movimientoTarjetaCredito.Importe = string.IsNullOrEmpty(movimiento["ns10:Importe"].InnerText) ? string.Empty : movimiento["ns10:Importe"].InnerText;
            }
        }
    }
}
