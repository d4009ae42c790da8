/*
 * Maps a SOAP XML reply onto a BlanquearPINResponse. EvaluarRespuesta stores the response object,
 * reads the operation-result node into severity, code and description, and sets Exitoso when the
 * severity is OK. Only then does it read the Datos node, copying Respuesta only when it equals
 * "00". The document reaches the base class through CargarNamespaces in the constructor, and both
 * readers query _xmlDocumentResponse.
 */
using Fenberel.Wrapper.Entidades.BUS;
using System.Xml;
using Fenberel.Wrapper.Entidades.BUS.BlanqueoDePIN.Response;

namespace Fenberel.Wrapper.Negocio.BUS.BlanqueoDePIN
{
    public class BlanqueoDePINMapeo: AbstractBUSMapeo, Fenberel.Wrapper.Entidades.Interfaces.IBUSMapeo
    {
        public BlanquearPINResponse _response { get; set; }

        public BlanqueoDePINMapeo(XmlDocument xmlDocument)
        {
            CargarNamespaces(xmlDocument);
        }

        /// <summary>
        /// _response must be assigned before the readers run, because they write into it; the
        /// caller's object is filled in place.
        /// </summary>
        public void EvaluarRespuesta(BlanquearPINResponse response)
        {

            _response = response;

            QUATEVOResultadoOperacion();
            if (Exitoso)
                Datos();
        }

        #region QUATEVOResultadoOperacion
        public void QUATEVOResultadoOperacion()
        {
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            xmlnsManager.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            xmlnsManager.AddNamespace("_01", "http://ws.bank.example/webservices/accionespinbanelco/blanquearpinresponse/1_0_0");
            // Both registrations use the prefix _01, and the second replaces the first, so _01
            // resolves to the result-operation namespace in the query below.
            xmlnsManager.AddNamespace("_01", "http://ws.bank.example/webservices/globales/bgbaresultadooperacion/2_0_0");

            // The leading // searches the whole document. If the node is not found, nothing is
            // written and Exitoso keeps its prior value.
            XmlNode xmlAuditoraResultadoOperacion = _xmlDocumentResponse.SelectSingleNode("//_01:QUATEVOResultadoOperacion", xmlnsManager);
            if (xmlAuditoraResultadoOperacion != null)
            {
                if (xmlAuditoraResultadoOperacion.ChildNodes.Count > 0)
                {
                    // Children are read by position: index 0 is severity, 1 is code and 2 is
                    // description.
                    _response.QUATEVOResultadoOperacion.Severidad = xmlAuditoraResultadoOperacion.ChildNodes[0].InnerText;
                    _response.QUATEVOResultadoOperacion.Codigo = xmlAuditoraResultadoOperacion.ChildNodes[1].InnerText;
                    _response.QUATEVOResultadoOperacion.Descripcion = xmlAuditoraResultadoOperacion.ChildNodes[2].InnerText;

                    // The comparison ignores case, so "ok" also counts as success.
                    if (_response.QUATEVOResultadoOperacion.Severidad.ToUpper() == "OK")
                    {
                        Exitoso = true;
                    }
                }
            }

        }
        #endregion

        #region Datos
        public void Datos()
        {
            XmlNamespaceManager xmlnsManager = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            xmlnsManager.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            xmlnsManager.AddNamespace("_0", "http://ws.bank.example/webservices/accionespinbanelco/blanquearpinresponse/1_0_0");
            xmlnsManager.AddNamespace("_01", "http://ws.bank.example/webservices/globales/bgbaresultadooperacion/2_0_0");

            XmlNode xmlDatos = _xmlDocumentResponse.SelectSingleNode("//_0:Datos", xmlnsManager);
            if (xmlDatos != null && xmlDatos.ChildNodes.Count > 0)
            {
                // Because the path starts with //, the search runs from the document root, not
                // only inside xmlDatos, and the first Respuesta found anywhere is used.
                XmlNode xmlResponse = xmlDatos.SelectSingleNode("//_0:Respuesta", xmlnsManager);
                if (xmlResponse != null)
                {
                    // Any value other than "00" leaves _response.Respuesta unchanged.
                    if (xmlResponse.InnerText == "00")
                    {
                        _response.Respuesta = xmlResponse.InnerText;
                    }
                }
            }

        }

        /// <summary>
        /// Maps the children of one Datos node: only a Respuesta of "00" is copied.
        /// </summary>
        public void Elementos(XmlNode xmlNode)
        {
            if (xmlNode != null && xmlNode.ChildNodes.Count > 0)
            {
                for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
                {
                    switch (xmlNode.ChildNodes[i].Name)
                    {
                        // Matching uses the qualified name, so the prefix must literally be _0.
                        case "_0:Respuesta":
                            if (xmlNode.ChildNodes[i].InnerText == "00")
                            {
                                _response.Respuesta = xmlNode.ChildNodes[i].InnerText;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
