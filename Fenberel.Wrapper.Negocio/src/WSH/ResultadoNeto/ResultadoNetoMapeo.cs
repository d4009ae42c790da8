/*
 * Reads an XML service answer for WS_TVA_MEDIDAS_SMRT and maps its result element into a
 * TvaMedidasSmrt on a ResultadoNetoResponse supplied by the caller. The constructor receives the
 * XML. EvaluarRespuesta then stores the response object and runs ValidarRespuesa to set Exitoso,
 * and only on success runs Datos to read the values. Both private steps build the same namespace
 * table and search the whole document for the response element.
 */
using Fenberel.Wrapper.Entidades.WSH.ResultadoNeto;
using System;
using System.Globalization;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.WSH.ResultadoNeto
{
    /// <summary>
    /// Resultado Neto
    /// </summary>
    public class ResultadoNetoMapeo
    {
        #region Propiedades       

        /// <summary>
        /// xml del Servicio
        /// </summary>
        private XmlDocument _xmlDocumentResponse { get; set; }

        /// <summary>
        /// Response del servicio ResultadoNeto
        /// </summary>
        private ResultadoNetoResponse _response { get; set; }

        /// <summary>
        /// Flag indicador de mapeo existoso
        /// </summary>
        public bool Exitoso { get; set; }

        #endregion Propiedades

        #region Constructor
        /// <summary>
        /// Resultado Neto
        /// </summary>
        /// <param name="xmlDocument">xml del Servicio</param>
        public ResultadoNetoMapeo(XmlDocument xmlDocument)
        {
            _xmlDocumentResponse = xmlDocument;
        }

        #endregion Constructor

        #region Metodos
        #region Metodos privados         

        /// <summary>
        /// Metodo para evaluar la respuesta
        /// </summary>
        /// <param name="response"></param>
        public void EvaluarRespuesta(ResultadoNetoResponse response)
        {
            // The response has to be stored before Datos runs, because Datos writes its result
            // into _response.
            _response = response;
            ValidarRespuesa();
            if (Exitoso)
                Datos();
        }

        /// <summary>
        /// Metodo para validar la respuesta del servicio
        /// </summary>
        private void ValidarRespuesa()
        {
            #region Variables

            // Only the "n" prefix is used by the XPath below. XPath matches elements by namespace
            // URI, so here the document may use any prefix for that URI.
            XmlNamespaceManager _namespaces = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            _namespaces.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            _namespaces.AddNamespace("n3", "http://www.w3.org/2003/05/soap-envelope");
            _namespaces.AddNamespace("n", "http://www.informatica.com/wsdl/");
            _namespaces.AddNamespace("n5", "http://schemas.xmlsoap.org/soap/envelope/");
            _namespaces.AddNamespace("n7", "http://schemas.xmlsoap.org/wsdl/");
            _namespaces.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");

            #endregion Variables


            // The leading // searches the whole document, so the element is found wherever it sits
            // inside the envelope; only the first match counts.
            XmlNode enveloperResult = _xmlDocumentResponse.SelectSingleNode("//n:WS_TVA_MEDIDAS_SMRTResponse", _namespaces);

            if (enveloperResult != null)
            {
                // Success needs a first child that has children of its own, for example a response
                // element wrapping a result element with at least one field. An empty response
                // element, or one whose first child is empty, leaves Exitoso false.
                if (enveloperResult.ChildNodes.Count > 0 && enveloperResult.ChildNodes[0].ChildNodes.Count > 0)
                {
                    Exitoso = true;
                }
            }
        }


        /// <summary>
        /// Metodo para obtener los datos del servicio
        /// </summary>
        private void Datos()
        {
            #region Variables

            XmlNamespaceManager _namespaces = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            _namespaces.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            _namespaces.AddNamespace("n3", "http://www.w3.org/2003/05/soap-envelope");
            _namespaces.AddNamespace("n", "http://www.informatica.com/wsdl/");
            _namespaces.AddNamespace("n5", "http://schemas.xmlsoap.org/soap/envelope/");
            _namespaces.AddNamespace("n7", "http://schemas.xmlsoap.org/wsdl/");
            _namespaces.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");

            #endregion Variables

            // xml raiz
            XmlNode enveloperResult = _xmlDocumentResponse.SelectSingleNode("//n:WS_TVA_MEDIDAS_SMRTResponse", _namespaces);

            if (enveloperResult != null && enveloperResult.ChildNodes.Count > 0)
            {
                // Because the path starts with //, this search runs from the document root, not
                // only inside enveloperResult, and it returns the first ResponseElement in the
                // document.
                XmlNode enveloper = enveloperResult.SelectSingleNode("//n:WS_TVA_MEDIDAS_SMRTResponseElement", _namespaces);

                if (enveloper != null && enveloper.ChildNodes.Count > 0)
                {
                    TvaMedidasSmrt listado = new TvaMedidasSmrt();
                    for (int i = 0; i < enveloper.ChildNodes.Count; i++)
                    {
                        // Matching uses the qualified Name, so the child elements must carry the
                        // literal "n" prefix. The same fields under another prefix, even with the
                        // right namespace, are ignored, and so are unknown element names.
                        switch (enveloper.ChildNodes[i].Name)
                        {
                            case "n:ANIO":
                                // Empty text becomes 0. Non-numeric text makes the Parse throw,
                                // nothing here catches it, and the exception leaves
                                // EvaluarRespuesta before _response is updated.
                                listado.ANIO = string.IsNullOrEmpty(enveloper.ChildNodes[i].InnerText) ? 0 : int.Parse(enveloper.ChildNodes[i].InnerText);
                                break;

                            case "n:MES":
                                listado.MES = string.IsNullOrEmpty(enveloper.ChildNodes[i].InnerText) ? 0 : int.Parse(enveloper.ChildNodes[i].InnerText);
                                break;

                            case "n:HOST_ID":
                                listado.HOST_ID = string.IsNullOrEmpty(enveloper.ChildNodes[i].InnerText) ? 0 : long.Parse(enveloper.ChildNodes[i].InnerText);
                                break;

                            case "n:IOB":
                                // decimal.Parse uses the invariant culture, so "12.5" reads as
                                // 12.5 whatever the server culture is.
                                listado.IOB = string.IsNullOrEmpty(enveloper.ChildNodes[i].InnerText) ? 0 : decimal.Parse(enveloper.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "n:INGRESO_FINANCIERO":
                                listado.INGRESO_FINANCIERO = string.IsNullOrEmpty(enveloper.ChildNodes[i].InnerText) ? 0 : decimal.Parse(enveloper.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "n:INGRESO_NO_FINANCIERO":
                                listado.INGRESO_NO_FINANCIERO = string.IsNullOrEmpty(enveloper.ChildNodes[i].InnerText) ? 0 : decimal.Parse(enveloper.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "n:EGRESO_FINANCIERO":
                                listado.EGRESO_FINANCIERO = string.IsNullOrEmpty(enveloper.ChildNodes[i].InnerText) ? 0 : decimal.Parse(enveloper.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "n:EGRESO_NO_FINANCIERO":
                                listado.EGRESO_NO_FINANCIERO = string.IsNullOrEmpty(enveloper.ChildNodes[i].InnerText) ? 0 : decimal.Parse(enveloper.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
                                break;

                            case "n:RESULTADO_NETO":
                                listado.RESULTADO_NETO = string.IsNullOrEmpty(enveloper.ChildNodes[i].InnerText) ? 0 : decimal.Parse(enveloper.ChildNodes[i].InnerText, CultureInfo.InvariantCulture);
                                break;
                            
                        }
                    }
                    // _response receives the object only after every child has been read. If a
                    // field appears twice, the later value wins; absent fields keep the values a
                    // new TvaMedidasSmrt starts with.
                    _response.TvaMedidasSmrt = listado;
                }
            }
        }

        #endregion Metodos privados
        #endregion Metodos
    }
}
