/*
 * Fills a caller-supplied holdings response from a SOAP XML document with investment-fund
 * holdings. The caller builds the mapper around the document, then calls EvaluarRespuesta with the
 * object to fill. The operation-result block is read first and sets Exitoso when its severity is
 * "OK". Only then is the Datos block walked: each holding child becomes a TenenciaFIMA, and each
 * fund child under it becomes a TenenciaFondo. Values are written into the passed object, and
 * nothing new is returned.
 */
using Fenberel.Wrapper.Entidades.BUS.FIMA;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.FIMA
{
    /// <summary>
    /// Maps an investment-fund holdings SOAP response into TenenciaFIMAResponse; holdings are read
    /// only when the operation result reports severity "OK".
    /// </summary>
    public class TenenciaFIMAMapeo
    {
        /// <summary>
        /// Set once by the constructor; both reading methods query this same document and never
        /// change it.
        /// </summary>
        private XmlDocument _xmlDocumentResponse { get; set; }

        /// <summary>
        /// Assigned at the start of EvaluarRespuesta, and the reading methods write into it, so
        /// they must run after that assignment or they would dereference null.
        /// </summary>
        private TenenciaFIMAResponse _response { get; set; }

        /// <summary>
        /// Starts false and is only ever set to true, never back to false, so reusing one instance
        /// for a second response keeps true even if the second result is not "OK".
        /// </summary>
        public bool Exitoso { get; set; } = false;
        public TenenciaFIMAMapeo(XmlDocument xmlDocument)
        {
            _xmlDocumentResponse = xmlDocument;
        }

        public void EvaluarRespuesta(TenenciaFIMAResponse tenenciaFIMAResponse)
        {
            _response = tenenciaFIMAResponse;

            // Must come before the Exitoso check, because this call is what may set Exitoso; with
            // the order swapped the holdings would never be read.
            QUATEVOResultadoOperacion();

            if (Exitoso)
                Datos();
        }
        private void QUATEVOResultadoOperacion()
        {
            // The prefixes registered here must match the ones used in the XPath expressions; the
            // parser resolves them through this manager, not through the prefixes written in the
            // document.
            var nsmgr = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            nsmgr.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            nsmgr.AddNamespace("_0", "http://ws.proveedor.example/webservices/consultafondosinversion/listartenenciaresponse/1_0_0");
            nsmgr.AddNamespace("_01", "http://ws.proveedor.example/webservices/globales/bgbaresultadooperacion/2_0_0");

            // Takes the first result block found anywhere in the document; if there is none,
            // Exitoso stays false, the response is untouched and no holdings are read.
            var parentNode = _xmlDocumentResponse.SelectSingleNode("//_01:QUATEVOResultadoOperacion", nsmgr);

            if (parentNode != null)
            {
                // Writes into the caller's QUATEVOResultadoOperacion, so that object must already
                // exist on the response passed in.
                if (parentNode.ChildNodes.Count > 0)
                {
                    // Reads children by position: severity, code, then description. Fewer than
                    // three child nodes throws an index error.
                    _response.QUATEVOResultadoOperacion.Severidad = parentNode.ChildNodes[0].InnerText;
                    _response.QUATEVOResultadoOperacion.Codigo = parentNode.ChildNodes[1].InnerText;
                    _response.QUATEVOResultadoOperacion.Descripcion = parentNode.ChildNodes[2].InnerText;

                    // The comparison is exact and case-sensitive, so "ok" or " OK" leaves Exitoso
                    // false and the holdings unread.
                    if (_response.QUATEVOResultadoOperacion.Severidad == "OK")
                    {
                        Exitoso = true;
                    }
                }
            }
        }

        private void Datos()
        {
            var nsmgr = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            nsmgr.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            nsmgr.AddNamespace("_0", "http://ws.proveedor.example/webservices/consultafondosinversion/listartenenciaresponse/1_0_0");
            nsmgr.AddNamespace("_01", "http://ws.proveedor.example/webservices/globales/bgbaresultadooperacion/2_0_0");

            // Takes the first Datos element anywhere in the document; a missing or childless Datos
            // leaves the holdings list as the caller set it.
            var datos = _xmlDocumentResponse.SelectSingleNode("//_0:Datos", nsmgr);

            if (datos != null && datos.ChildNodes.Count > 0)
            {
                // The path starts with "//", so it searches the whole document, not only under
                // Datos.
                var tenencias = datos.SelectSingleNode("//_0:Tenencias", nsmgr);

                if (tenencias != null)
                {
                    // This first instance is replaced on every loop pass and is never added when
                    // Tenencias has no children.
                    TenenciaFIMA tenenciaFIMA = new TenenciaFIMA();

                    if (tenencias.ChildNodes.Count > 0)
                    {
                        // The list is created only when holdings exist; with none, TenenciasFIMA
                        // keeps whatever value the caller set.
                        _response.TenenciasFIMA = new List<TenenciaFIMA>();

                        // One holding per child node, in document order; for example, three
                        // children produce a three-entry list in the same order.
                        for (int i = 0; i < tenencias.ChildNodes.Count; i++)
                        {
                            // A new object on each pass keeps list entries from sharing one
                            // instance and overwriting each other's fields.
                            tenenciaFIMA = new TenenciaFIMA();
                            MapeoTeneneciaFIMA(tenenciaFIMA, tenencias.ChildNodes[i]);
                            _response.TenenciasFIMA.Add(tenenciaFIMA);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Each field is set only when its element is present, and an empty element becomes 0,
        /// false or an empty string. Non-numeric text makes Parse throw.
        /// </summary>
        private void MapeoTeneneciaFIMA(TenenciaFIMA tenenciaFIMA, XmlNode tenencia)
        {
            // XmlNode's string indexer matches the element's Name, prefix included, so this lookup
            // ignores the namespace manager and finds the element only if the response literally
            // uses the "_0" prefix.
            if(tenencia["_0:IdCliente"] != null)
            {
                // Integer Parse allows surrounding whitespace and a sign, so " 42 " gives 42, but
                // whitespace-only text is not caught by IsNullOrEmpty and throws a
                // FormatException.
                tenenciaFIMA.IdCliente = string.IsNullOrEmpty(tenencia["_0:IdCliente"].InnerText) ? 0 : long.Parse(tenencia["_0:IdCliente"].InnerText);
            }

            if (tenencia["_0:BancoCuentaComitente"] != null)
            {
                // Parsed as int, unlike the long client id, so a value above 2147483647 throws an
                // OverflowException.
                tenenciaFIMA.BancoCuentaComitente = string.IsNullOrEmpty(tenencia["_0:BancoCuentaComitente"].InnerText) ? 0 : int.Parse(tenencia["_0:BancoCuentaComitente"].InnerText);
            }

            if (tenencia["_0:SucursalCuentaComitente"] != null)
            {
                tenenciaFIMA.SucursalCuentaComitente = string.IsNullOrEmpty(tenencia["_0:SucursalCuentaComitente"].InnerText) ? 0 : int.Parse(tenencia["_0:SucursalCuentaComitente"].InnerText);
            }

            if (tenencia["_0:CuentaComitente"] != null)
            {
                tenenciaFIMA.CuentaComitente = string.IsNullOrEmpty(tenencia["_0:CuentaComitente"].InnerText) ? 0 : int.Parse(tenencia["_0:CuentaComitente"].InnerText);
            }

            if (tenencia["_0:DenominacionCuentaComitente"] != null)
            {
                tenenciaFIMA.DenominacionCuentaComitente = string.IsNullOrEmpty(tenencia["_0:DenominacionCuentaComitente"].InnerText) ? string.Empty : tenencia["_0:DenominacionCuentaComitente"].InnerText;
            }

            if (tenencia["_0:EstadoBloqueo"] != null)
            {
                tenenciaFIMA.EstadoBloqueo = string.IsNullOrEmpty(tenencia["_0:EstadoBloqueo"].InnerText) ? string.Empty : tenencia["_0:EstadoBloqueo"].InnerText;
            }

            if (tenencia["_0:SaldoValorizadoARS"] != null)
            {
                // Amounts are parsed with the invariant culture, so "1234.56" reads as 1234.56
                // whatever the server culture is.
                tenenciaFIMA.SaldoValorizadoARS = string.IsNullOrEmpty(tenencia["_0:SaldoValorizadoARS"].InnerText) ? decimal.Zero : decimal.Parse(tenencia["_0:SaldoValorizadoARS"].InnerText, CultureInfo.InvariantCulture);
            }

            if (tenencia["_0:SaldoValorizadoUSD"] != null)
            {
                // decimal.Parse with its default style accepts the invariant group separator, so
                // "1,234.56" gives 1234.56, while exponent text such as "1E3" throws.
                tenenciaFIMA.SaldoValorizadoUSD = string.IsNullOrEmpty(tenencia["_0:SaldoValorizadoUSD"].InnerText) ? decimal.Zero : decimal.Parse(tenencia["_0:SaldoValorizadoUSD"].InnerText, CultureInfo.InvariantCulture);
            }

            if (tenencia["_0:Fondos"] != null)
            {
                var fondos = tenencia["_0:Fondos"];

                // A Fondos element with no children skips the call, so Fondos is not assigned by
                // this mapper for that holding.
                if (fondos.ChildNodes.Count > 0)
                {
                    MapeoFondosFIMA(tenenciaFIMA, fondos);
                }
            }
        }

        /// <summary>
        /// The array is sized to the number of child nodes, so every child, including non-element
        /// nodes such as comments, takes one slot.
        /// </summary>
        private void MapeoFondosFIMA(TenenciaFIMA tenenciaFIMA, XmlNode fondos)
        {
            // For example, two fund children give an array of length 2, and the loop fills every
            // index, so no slot is left unassigned.
            tenenciaFIMA.Fondos = new TenenciaFondo[fondos.ChildNodes.Count];
            TenenciaFondo tenenciaFondo = new TenenciaFondo();

            for (int i= 0; i<fondos.ChildNodes.Count; i++)
            {
                var fondo = fondos.ChildNodes[i];
                tenenciaFondo = new TenenciaFondo();

                // A non-element child, such as a text node, has no children, so every lookup
                // returns null and its slot gets a TenenciaFondo with only default values.
                if (fondo["_0:IdEspecie"] != null)
                {
                    tenenciaFondo.IdEspecie = string.IsNullOrEmpty(fondo["_0:IdEspecie"].InnerText) ? 0 : int.Parse(fondo["_0:IdEspecie"].InnerText);
                }

                if (fondo["_0:CodigoEspecie"] != null)
                {
                    tenenciaFondo.CodigoEspecie = string.IsNullOrEmpty(fondo["_0:CodigoEspecie"].InnerText) ? 0 : int.Parse(fondo["_0:CodigoEspecie"].InnerText);
                }

                if (fondo["_0:DenominacionEspecie"] != null)
                {
                    tenenciaFondo.DenominacionEspecie = string.IsNullOrEmpty(fondo["_0:DenominacionEspecie"].InnerText) ? string.Empty : fondo["_0:DenominacionEspecie"].InnerText;
                }

                if (fondo["_0:ClaseEspecie"] != null)
                {
                    tenenciaFondo.ClaseEspecie = string.IsNullOrEmpty(fondo["_0:ClaseEspecie"].InnerText) ? string.Empty : fondo["_0:ClaseEspecie"].InnerText;
                }

                if (fondo["_0:EsEspecieOperativa"] != null)
                {
                    // bool.Parse accepts only "true" or "false" in any case; other text such as
                    // "S" or "1" throws.
                    tenenciaFondo.EsEspecieOperativa = string.IsNullOrEmpty(fondo["_0:EsEspecieOperativa"].InnerText) ? false : bool.Parse(fondo["_0:EsEspecieOperativa"].InnerText);
                }

                if (fondo["_0:EsFondoOperativo"] != null)
                {
                    tenenciaFondo.EsFondoOperativo = string.IsNullOrEmpty(fondo["_0:EsFondoOperativo"].InnerText) ? false : bool.Parse(fondo["_0:EsFondoOperativo"].InnerText);
                }

                if (fondo["_0:MonedaEspecie"] != null)
                {
                    tenenciaFondo.MonedaEspecie = string.IsNullOrEmpty(fondo["_0:MonedaEspecie"].InnerText) ? string.Empty : fondo["_0:MonedaEspecie"].InnerText;
                }

                if (fondo["_0:DenominacionFondo"] != null)
                {
                    tenenciaFondo.DenominacionFondo = string.IsNullOrEmpty(fondo["_0:DenominacionFondo"].InnerText) ? string.Empty : fondo["_0:DenominacionFondo"].InnerText;
                }

                if (fondo["_0:ValorCuotaparte"] != null)
                {
                    tenenciaFondo.ValorCuotaparte = string.IsNullOrEmpty(fondo["_0:ValorCuotaparte"].InnerText) ? decimal.Zero : decimal.Parse(fondo["_0:ValorCuotaparte"].InnerText, CultureInfo.InvariantCulture);
                }

                if (fondo["_0:SaldoCuotapartes"] != null)
                {
                    tenenciaFondo.SaldoCuotapartes = string.IsNullOrEmpty(fondo["_0:SaldoCuotapartes"].InnerText) ? decimal.Zero : decimal.Parse(fondo["_0:SaldoCuotapartes"].InnerText, CultureInfo.InvariantCulture);
                }

                if (fondo["_0:SaldoValorizado"] != null)
                {
                    tenenciaFondo.SaldoValorizado = string.IsNullOrEmpty(fondo["_0:SaldoValorizado"].InnerText) ? decimal.Zero : decimal.Parse(fondo["_0:SaldoValorizado"].InnerText, CultureInfo.InvariantCulture);
                }

                if (fondo["_0:SaldoDisponibleCuotapartes"] != null)
                {
                    // Available and total quantities are parsed independently; nothing here checks
                    // that the available amount is within the balance.
                    tenenciaFondo.SaldoDisponibleCuotapartes = string.IsNullOrEmpty(fondo["_0:SaldoDisponibleCuotapartes"].InnerText) ? decimal.Zero : decimal.Parse(fondo["_0:SaldoDisponibleCuotapartes"].InnerText, CultureInfo.InvariantCulture);
                }

                if (fondo["_0:SaldoDisponibleValorizado"] != null)
                {
                    tenenciaFondo.SaldoDisponibleValorizado = string.IsNullOrEmpty(fondo["_0:SaldoDisponibleValorizado"].InnerText) ? decimal.Zero : decimal.Parse(fondo["_0:SaldoDisponibleValorizado"].InnerText, CultureInfo.InvariantCulture);
                }

                // Storing by loop index keeps the funds in the same order as they appear in the
                // document.
                tenenciaFIMA.Fondos[i] = tenenciaFondo;
            }
        }
    }
}
