/*
 * Reads a SOAP client-evaluation response held in an XmlDocument and copies its results into a
 * DatosClienteResponse. The constructor keeps the document and a version number. Evaluar then
 * loads that version's XPath prefixes into the shared namespace manager, fills the operation
 * result and recall data, and drops both references when the response reports an error or has an
 * empty body. It stops early on a rejected verdict, and only for a successful, non-bureau verdict
 * does it also read the risk engine and the credit margins. Many reads depend on child position
 * and on the literal prefix written in the document, not just on element names.
 */
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.InfoCliente;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.InfoCliente
{
    /// <summary>
    /// Holds one response document and one target object per instance. Evaluar must run before the
    /// public readers that use _namespaces, because only Evaluar registers the prefixes they need.
    /// </summary>
    public class EvaluadorInfoCliente
    {
        #region Miembros

        /// <summary>
        /// Built on the document's own NameTable and filled only by CargarNamespaces. Until that
        /// runs, XPath expressions using _0, _01 or ns1 fail because their prefixes are undefined.
        /// </summary>
        private XmlNamespaceManager _namespaces;

        /// <summary>
        /// Set to null by Evaluar when the response is an error or an empty body. After that, every
        /// reader here returns an empty result.
        /// </summary>
        public XmlDocument _infoClienteResponse { get; set; }

        /// <summary>
        /// The object Evaluar writes into. It is nulled together with the document on error, so the
        /// later steps of Evaluar skip it.
        /// </summary>
        private DatosClienteResponse _datosClienteResponse { get; set; }

        /// <summary>
        /// A value of 1 selects the first set of namespace URIs. Any other value selects the second
        /// set, both here and in ObtenerIdEvaluacion.
        /// </summary>
        private int _version = 1;

        #endregion

        #region Construtor

        /// <summary>
        /// The document must not be null, because its NameTable is read at once to create the
        /// namespace manager.
        /// </summary>
        public EvaluadorInfoCliente(XmlDocument xmlInfoCliente, int version = 1)
        {
            _infoClienteResponse = xmlInfoCliente;
            _version = version;
            // Only the manager is created here. Prefixes are added later by Evaluar, not in the
            // constructor.
            _namespaces = new XmlNamespaceManager(xmlInfoCliente.NameTable);
        }

        #endregion

        #region Métodos Públicos

        /// <summary>
        /// The order of steps matters. Prefixes must be loaded before any XPath, and the operation
        /// result must be read before the condition further down tests Codigo and Severidad.
        /// </summary>
        public void Evaluar(DatosClienteResponse datosClienteResponse, bool reintentos = false)
        {
            _datosClienteResponse = datosClienteResponse;
            // Runs again on each call to Evaluar and re-registers the same prefixes on the shared
            // manager.
            CargarNamespaces();
            // This and the next step write into the target before the error check below. On an
            // error response, those writes have already been made when the references are cleared.
            ObtenerDatosEvaluacion();
            ObtenerDatosRellamada();

            // Three reasons to discard: no document, Severidad equal to "ERROR", or a soapenv:Body
            // element with no children.
            if (_infoClienteResponse == null || esErrorInfoCliente(_infoClienteResponse) || esTimeOut(_infoClienteResponse))
            {
                // Clearing both fields makes the margin block and the recall block below skip, and
                // makes the account readers return empty lists.
                _infoClienteResponse = null;
                _datosClienteResponse = null;
            }
            else
            {
                // esRechazoDictamen also copies Dictamen Codigo and Descripcion into the target.
                // That copy happens whether or not the verdict is a rejection, so the BUREAU test
                // below sees the value read here.
                if (_infoClienteResponse != null && esRechazoDictamen())
                {
                    datosClienteResponse = _datosClienteResponse;
                    return;
                }
            }

            // Example: Codigo "00", Severidad "OK" and a Dictamen Codigo of "APROBADO" lead to the
            // risk engine and margins being read. The same response with Codigo "BUREAU" skips
            // both.
            if (_datosClienteResponse != null)
            {
                if (_datosClienteResponse.ResultadoOperacion != null &&
                    (_datosClienteResponse.ResultadoOperacion.Codigo == "00" &&
                    _datosClienteResponse.ResultadoOperacion.Severidad == "OK" &&
                    _datosClienteResponse.ResultadoEvaluacion != null &&
                    _datosClienteResponse.ResultadoEvaluacion.Dictamen != null &&
                    _datosClienteResponse.ResultadoEvaluacion.Dictamen.Codigo != "BUREAU"))
                {
                    ObtenerMotorRiesgo();
                    ObtenerMargenes();
                }
            }

            // Reached only when the response was not discarded and the verdict was not a
            // rejection.
            if (reintentos && _infoClienteResponse != null)
            {
                AgregarDatosRellamada();
            }
        }

        /// <summary>
        /// Uses the shared manager, so Evaluar must have run first. Only the first Credito element
        /// in the document is read.
        /// </summary>
        public List<Cuenta> ObtenerCuentasCredito()
        {
            return ObtenerCuentas("//_0:Cuentas/_0:Credito");
        }

        public List<Cuenta> ObtenerCuentasDebito()
        {
            return ObtenerCuentas("//_0:Cuentas/_0:Debito");
        }

        /// <summary>
        /// Builds its own manager, so it works without calling Evaluar first. With "//", it returns
        /// the text of the first IdEvaluacion element anywhere in the document.
        /// </summary>
        public string ObtenerIdEvaluacion()
        {
            try
            {
                if (_infoClienteResponse != null)
                {
                    // This uses its own manager, so _0 resolves to the namespace of the version
                    // passed to the constructor.
                    var namespaces = new XmlNamespaceManager(_infoClienteResponse.NameTable);
                    namespaces.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
                    namespaces.AddNamespace("_0", _version == 1 ? "http://ws.bancofenberel.com.ar/webservices/accionesevaluacioncliente/evaluarclienteresponse/1_0_0" : "http://ws.bancofenberel.com.ar/webservices/accionesevaluacioncliente/evaluarclienteresponse/2_0_0");
                    namespaces.AddNamespace("_01", "http://ws.bancofenberel.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");
                    // If no element matches, the indexer yields null and reading InnerText throws.
                    // The catch below turns that into an empty string.
                    var node = _infoClienteResponse.SelectNodes("//_0:IdEvaluacion", namespaces)[0];
                    return node.InnerText;
                }
                return "";
            }
            catch (Exception)
            {
                // Any failure, including a missing node, gives the same empty string as a missing
                // document. Callers cannot tell these cases apart.
                return "";
            }
        }

        /// <summary>
        /// Public, but it relies on the prefixes loaded by Evaluar and on a non-null
        /// ResultadoEvaluacion in the target.
        /// </summary>
        public void ObtenerMotorRiesgo()
        {
            if (_infoClienteResponse != null)
            {
                // Takes only the first MotorRiesgo element. When there is none, the target keeps
                // its current value.
                var node = _infoClienteResponse.SelectNodes("//_0:MotorRiesgo", _namespaces)[0];

                if (node != null)
                {
                    _datosClienteResponse.ResultadoEvaluacion.MotorRiesgo = node.InnerText;
                }
            }
        }

        public void AgregarDatosRellamada()
        {
            var node = _infoClienteResponse.SelectSingleNode("_0:Datos", _namespaces);
        }

        #endregion

        #region Métodos Privados

        /// <summary>
        /// _01 and ns1 map to the same URI. Because of this, the expression
        /// "_01:QUATEVOResultadoOperacion/ns1:Severidad" matches by namespace, whatever prefix the
        /// document itself uses.
        /// </summary>
        private void CargarNamespaces()
        {
            _namespaces.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            _namespaces.AddNamespace("_01", "http://ws.bancofenberel.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");
            _namespaces.AddNamespace("ns1", "http://ws.bancofenberel.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");
            // Only _0, ns0 and p change with the version. soapenv, _01, ns1 and xsi are the same
            // for every version.
            if (_version == 1)
            {
                _namespaces.AddNamespace("_0", "http://ws.bancofenberel.com.ar/webservices/accionesevaluacioncliente/evaluarclienteresponse/1_0_0");
                _namespaces.AddNamespace("ns0", "http://SmartV1AccionesEvaluacionClienteLib/EvaluarCliente/v1/response");
                _namespaces.AddNamespace("p", "http://SmartV1AccionesEvaluacionClienteLib/EvaluarCliente");
            }
            else
            {
                _namespaces.AddNamespace("_0", "http://ws.bancofenberel.com.ar/webservices/accionesevaluacioncliente/evaluarclienteresponse/2_0_0");
                _namespaces.AddNamespace("ns0", "http://SmartV2AccionesEvaluacionClienteLib/EvaluarCliente/v2/response");
                _namespaces.AddNamespace("p", "http://SmartV2AccionesEvaluacionClienteLib/EvaluarCliente");
            }
            _namespaces.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        }

        /// <summary>
        /// Returns an empty list, never null, when the document is missing or the path matches
        /// nothing.
        /// </summary>
        private List<Cuenta> ObtenerCuentas(string tipoCuenta)
        {
            if (_infoClienteResponse != null)
            {
                // The first match only. If the path matches nothing, the list indexer yields null
                // and the loop is skipped.
                var node = _infoClienteResponse.SelectNodes(tipoCuenta, _namespaces)[0];
                var lstCuentaCredito = new List<Cuenta>();

                if (node != null)
                {
                    // Enumerating an XmlNode walks its direct children, so each child of the
                    // Credito or Debito element becomes one Cuenta.
                    foreach (var row in node)
                    {
                        var cuenta = new Cuenta();
                        // Read by position: child 1 is the number and child 0 is the type.
                        // Example: a row whose children are Tipo "CA" and then Numero "123" gives
                        // Tipo "CA" and Numero "123". A row with fewer than two children throws.
                        cuenta.Numero = (row as XmlNode).ChildNodes[1].InnerText;
                        cuenta.Tipo = (row as XmlNode).ChildNodes[0].InnerText;

                        lstCuentaCredito.Add(cuenta);
                    }
                }

                return lstCuentaCredito;
            }
            else return new List<Cuenta>();
        }

        /// <summary>
        /// Runs before the error check in Evaluar, so it also fills the target for responses that
        /// are discarded afterwards.
        /// </summary>
        private void ObtenerDatosRellamada()
        {
            var datosRellamada = _infoClienteResponse.SelectSingleNode("//_0:DatosRellamada", _namespaces);
            if (datosRellamada != null)
            {
                _datosClienteResponse.DatosRellamada = new DatosRellamada();
                // The string indexer matches the child by its literal qualified name. The document
                // must therefore use the prefix _0 here, not just the right namespace.
                _datosClienteResponse.DatosRellamada.IdEvaluacion = datosRellamada["_0:IdEvaluacion"].InnerText.ToString();
                // The leading "//" makes this search the whole document, not only the
                // DatosRellamada subtree.
                var infobureauNodes = datosRellamada.SelectNodes("//_0:InfoBureaus/_0:InfoBureau", _namespaces);
                if (infobureauNodes != null)
                {
                    // The array is sized to the match count, and i fills it in document order.
                    _datosClienteResponse.DatosRellamada.InfoBureaus = new InfoBureau[infobureauNodes.Count];
                    int i = 0;
                    foreach (XmlNode node in infobureauNodes)
                    {
                        var infoBureau = new InfoBureau();
                        infoBureau.CodBureau = node["_0:CodBureau"].InnerText.ToString();
                        // Convert.ToInt32 throws FormatException on text such as "12a" and
                        // OverflowException above int range. Either one aborts Evaluar.
                        infoBureau.IdRequerimiento = Convert.ToInt32(node["_0:IdRequerimiento"].InnerText);
                        infoBureau.TiempoMaximoEspera = Convert.ToInt32(node["_0:TiempoMaximoEspera"].InnerText);
                        // Convert.ToBoolean accepts "true" or "false" in any case, for example
                        // "True", and throws on other text such as "1".
                        infoBureau.PedidoExitoso = Convert.ToBoolean(node["_0:PedidoExitoso"].InnerText);

                        _datosClienteResponse.DatosRellamada.InfoBureaus[i] = infoBureau;
                        i += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Assumes the target already has a ResultadoEvaluacion with a Dictamen object, because it
        /// writes into them rather than creating them.
        /// </summary>
        private bool esRechazoDictamen()
        {
            var dictamen = _infoClienteResponse.SelectSingleNode("//_0:Datos/_0:ResultadoEvaluacion/_0:Dictamen", _namespaces);
            if (dictamen != null)
            {
                // Children are checked by position and literal name. Child 0 must be "_0:Codigo"
                // and child 1 must be "_0:Descripcion", otherwise an empty string is stored. A
                // Dictamen with fewer than two children throws.
                _datosClienteResponse.ResultadoEvaluacion.Dictamen.Codigo = dictamen.ChildNodes[0].Name == "_0:Codigo" ? dictamen.ChildNodes[0].InnerText : string.Empty;
                _datosClienteResponse.ResultadoEvaluacion.Dictamen.Descripcion = dictamen.ChildNodes[1].Name == "_0:Descripcion" ? dictamen.ChildNodes[1].InnerText : string.Empty;

                // Only the exact, case-sensitive text "RECHAZADO" counts as a rejection.
                if (_datosClienteResponse.ResultadoEvaluacion.Dictamen.Codigo == "RECHAZADO")
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only the first Severidad under QUATEVOResultadoOperacion is checked, and only the exact
        /// text "ERROR" marks a failure.
        /// </summary>
        private bool esErrorInfoCliente(XmlDocument xmlInfoCliente)
        {
            // Because _01 and ns1 resolve to the same URI, this matches the Severidad element
            // whatever prefix the response uses for it.
            var node_op = xmlInfoCliente.SelectSingleNode("//_01:QUATEVOResultadoOperacion/ns1:Severidad", _namespaces);
            if (node_op != null)
            {
                if (node_op.InnerText == "ERROR")
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only when the first element literally named "soapenv:Body" has no child
        /// nodes.
        /// </summary>
        private bool esTimeOut(XmlDocument xmlInfoCliente)
        {
            bool cuerpoVacio = false;
            try
            {
                // GetElementsByTagName compares the qualified name, so a Body written with another
                // prefix is not found. The null entry then throws, and the catch returns false.
                cuerpoVacio = xmlInfoCliente.GetElementsByTagName("soapenv:Body")[0].ChildNodes.Count == 0;
            }
            catch
            {
                // cuerpoVacio is still false here, so a missing Body counts as not a timeout.
                return cuerpoVacio;
            }
            return cuerpoVacio;
        }

        /// <summary>
        /// Assumes the target already has a ResultadoOperacion object.
        /// </summary>
        private void ObtenerDatosEvaluacion()
        {
            var resultadoOperacion = _infoClienteResponse.SelectSingleNode("//_01:QUATEVOResultadoOperacion", _namespaces);
            if (resultadoOperacion != null)
            {
                // Children are read by position: 0 is Severidad, 1 is Codigo and 2 is Descripcion.
                // Each one must carry one of five literal prefixes. Example: with children
                // ns1:Severidad, ns1:Codigo and ns1:Descripcion, all three values are copied. With
                // x:Codigo at position 1, Codigo becomes empty and the success condition in
                // Evaluar fails.
                _datosClienteResponse.ResultadoOperacion.Codigo = (resultadoOperacion.ChildNodes[1].Name == "Info14io2:Codigo" || resultadoOperacion.ChildNodes[1].Name == "Info21io4:Codigo" || resultadoOperacion.ChildNodes[1].Name == "ns1:Codigo" || resultadoOperacion.ChildNodes[1].Name == "io2:Codigo" || resultadoOperacion.ChildNodes[1].Name == "io_ricm1:Codigo") ? resultadoOperacion.ChildNodes[1].InnerText : string.Empty;
                _datosClienteResponse.ResultadoOperacion.Severidad = (resultadoOperacion.ChildNodes[0].Name == "Info14io2:Severidad" || resultadoOperacion.ChildNodes[0].Name == "Info21io4:Severidad" || resultadoOperacion.ChildNodes[0].Name == "ns1:Severidad" || resultadoOperacion.ChildNodes[0].Name == "io2:Severidad" || resultadoOperacion.ChildNodes[0].Name == "io_ricm1:Severidad") ? resultadoOperacion.ChildNodes[0].InnerText : string.Empty;
                _datosClienteResponse.ResultadoOperacion.Descripcion = (resultadoOperacion.ChildNodes[2].Name == "Info14io2:Descripcion" || resultadoOperacion.ChildNodes[2].Name == "Info21io4:Descripcion" || resultadoOperacion.ChildNodes[2].Name == "ns1:Descripcion" || resultadoOperacion.ChildNodes[2].Name == "io2:Descripcion" || resultadoOperacion.ChildNodes[2].Name == "io_ricm1:Descripcion") ? resultadoOperacion.ChildNodes[2].InnerText : string.Empty;
            }
        }

        /// <summary>
        /// Assumes the target's Margenes and its Global object already exist, because Global is
        /// written into and not created. Lineas, by contrast, is replaced with a new array.
        /// </summary>
        private void ObtenerMargenes()
        {
            var nodeMargenes = _infoClienteResponse.SelectSingleNode("//_0:Margenes", _namespaces);
            if (nodeMargenes != null)
            {
                #region MargenesGlobales
                // Global is read only when it is the first child of Margenes. Its fields are
                // matched by name, so their order does not matter, and unknown elements are
                // ignored.
                if (nodeMargenes.ChildNodes[0].Name == "_0:Global")
                {
                    for (var i = 0; i < nodeMargenes.ChildNodes[0].ChildNodes.Count; i++)
                    {
                        switch (nodeMargenes.ChildNodes[0].ChildNodes[i].Name)
                        {
                            case "_0:MontoCalificado":
                                // Empty text stores 0. Otherwise the text goes through
                                // Funciones.ObtenerValor.
                                _datosClienteResponse.Margenes.Global.MontoCalificado = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[0].ChildNodes[i].InnerText) ? Funciones.ObtenerValor(nodeMargenes.ChildNodes[0].ChildNodes[i].InnerText) : 0;
                                break;
                            case "_0:MontoDisponible":
                                _datosClienteResponse.Margenes.Global.MontoDisponible = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[0].ChildNodes[i].InnerText) ? Funciones.ObtenerValor(nodeMargenes.ChildNodes[0].ChildNodes[i].InnerText) : 0;
                                break;
                            case "_0:FechaVencimiento":
                                // An empty date falls back to the current local time. Non-empty
                                // text is parsed with the current culture's rules and throws if it
                                // cannot be parsed.
                                _datosClienteResponse.Margenes.Global.FechaVencimiento = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[0].ChildNodes[i].InnerText) ? DateTime.Parse(nodeMargenes.ChildNodes[0].ChildNodes[i].InnerText) : DateTime.Now;
                                break;
                            case "_0:Estado":
                                _datosClienteResponse.Margenes.Global.Estado = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[0].ChildNodes[i].InnerText) ? nodeMargenes.ChildNodes[0].ChildNodes[i].InnerText : string.Empty;
                                break;
                            case "_0:MarcaGarantia":
                                _datosClienteResponse.Margenes.Global.MarcaGarantia = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[0].ChildNodes[i].InnerText) ? nodeMargenes.ChildNodes[0].ChildNodes[i].InnerText : string.Empty;
                                break;
                        }
                    }
                }
                #endregion MargenesGlobales

                // Lineas is read only when it is the second child. With a single child under
                // Margenes, this block is skipped.
                if (nodeMargenes.ChildNodes.Count > 1 && nodeMargenes.ChildNodes[1].Name == "_0:Lineas")
                {
                    // One slot per child of Lineas. Each child is treated as one line whether or
                    // not it has any of the expected fields.
                    _datosClienteResponse.Margenes.Lineas = new MargenesLinea[nodeMargenes.ChildNodes[1].ChildNodes.Count];
                    for (int i = 0; i < nodeMargenes.ChildNodes[1].ChildNodes.Count; i++)
                    {
                        var linea = new MargenesLinea();

                        // Fields are matched by name, so their order inside a line does not
                        // matter. A missing field leaves the default of the new MargenesLinea.
                        for (int a = 0; a < nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes.Count; a++)
                        {
                            #region MargenesLineas
                            switch (nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].Name)
                            {
                                case "_0:Codigo":
                                    linea.Codigo = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].InnerText) ? nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].InnerText : string.Empty;
                                    break;
                                case "_0:Descripcion":
                                    linea.Descripcion = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].InnerText) ? nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].InnerText : string.Empty;
                                    break;
                                case "_0:Moneda":
                                    linea.Moneda = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].InnerText) ? nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].InnerText : string.Empty;
                                    break;
                                case "_0:MontoCalificado":
                                    linea.MontoCalificado = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].InnerText) ? Funciones.ObtenerValor(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].InnerText) : 0;
                                    break;
                                case "_0:MontoDisponible":
                                    linea.MontoDisponible = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].InnerText) ? Funciones.ObtenerValor(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].InnerText) : 0;
                                    break;
                                case "_0:SubLineas":
                                    if (nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a] != null)
                                    {
                                        // Sized to the number of children of SubLineas. Each child
                                        // fills one slot, in document order.
                                        linea.SubLineas = new MargenesLineaSubLinea[nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes.Count];
                                        var subLinea = new MargenesLineaSubLinea();
                                        for (int t = 0; t < nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes.Count; t++)
                                        {
                                            #region SubLineas
                                            // A new object for each child, so the entries stored
                                            // in the array are distinct. Fields missing from a
                                            // child keep their defaults.
                                            subLinea = new MargenesLineaSubLinea();
                                            for (int p = 0; p < nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes.Count; p++)
                                            {
                                                switch (nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].Name)
                                                {
                                                    case "_0:Codigo":
                                                        subLinea.Codigo = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].InnerText) ? nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].InnerText : string.Empty;
                                                        break;
                                                    case "_0:Moneda":
                                                        subLinea.Moneda = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].InnerText) ? nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].InnerText : string.Empty;
                                                        break;
                                                    case "_0:MontoCalificado":
                                                        subLinea.MontoCalificado = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].InnerText) ? Funciones.ObtenerValor(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].InnerText) : 0;
                                                        break;
                                                    case "_0:MontoDisponible":
                                                        subLinea.MontoDisponible = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].InnerText) ? Funciones.ObtenerValor(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].InnerText) : 0;
                                                        break;
                                                    case "_0:MarcaOferta":
                                                        // bool.Parse accepts "true" or "false" in any case
                                                        // and throws FormatException on anything else. An
                                                        // empty value stores false.
                                                        subLinea.MarcaOferta = !string.IsNullOrEmpty(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].InnerText) ? bool.Parse(nodeMargenes.ChildNodes[1].ChildNodes[i].ChildNodes[a].ChildNodes[t].ChildNodes[p].InnerText) : false;
                                                        break;
                                                }
                                            }
                                            // Index t lines up with the array created above, so
                                            // every slot is filled.
                                            linea.SubLineas[t] = subLinea;
                                            #endregion SubLineas
                                        }
                                    }
                                    break;
                            }
                            #endregion MargenesLineas
                        }

                        // Stored after all of the line's fields have been read, at the same index
                        // as its child in Lineas.
                        _datosClienteResponse.Margenes.Lineas[i] = linea;
                    }
                }
            }
        }
        #endregion
    }
}
