/*
 * Reads the create-client reply into CrearPersonaResponse. EvaluarRespuesta stores the response
 * and fills its result block from the QUATEVOResultadoOperacion node. Only when that code is "00"
 * does it go on to copy the new person id from Datos into Resultado. Any other code is copied into
 * Resultado directly. Exitoso starts false, is set only on the "00" path and is never reset, so a
 * second evaluation on the same instance keeps an earlier true.
 */
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.BUS.Personas.Alta;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.Personas
{
    public class AltaPersonasMapeo
    {
        #region [ Propiedades ]
        public bool Exitoso { get; set; } = false;
        private XmlDocument _xmlDocumentResponse { get; set; }
        private CrearPersonaResponse _response { get; set; }
        #endregion

        public AltaPersonasMapeo(XmlDocument xmlDocument)
        {
            _xmlDocumentResponse = xmlDocument;
        }

        public void EvaluarRespuesta(CrearPersonaResponse response)
        {
            _response = response;
            QUATEVOResultadoOperacion();

            if (Exitoso)
                Datos();
        }

        private void QUATEVOResultadoOperacion()
        {
            // XPath selection matches by namespace URI, so these prefixes need not match the
            // reply's own. The child-name switch below, however, compares literal names such as
            // "_01:Codigo", so it depends on the reply using those exact prefixes.
            XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            xnm.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            xnm.AddNamespace("_0", "http://ws.ixdebex.com.ar/webservices/administracioncliente/crearclienteresponse/2_0_0");
            xnm.AddNamespace("_01", "http://ws.ixdebex.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");

            XmlNode nodo = _xmlDocumentResponse.SelectSingleNode("//_01:QUATEVOResultadoOperacion", xnm);

            if (nodo != null)
            {
                // Mapping happens only with exactly three child nodes; any other count leaves the
                // response untouched and Exitoso false.
                if (nodo.ChildNodes.Count == 3)
                {
                    for (int Nro = 0; Nro < nodo.ChildNodes.Count; Nro++)
                    {
                        switch (nodo.ChildNodes[Nro].Name)
                        {
                            case "_01:Severidad":
                                _response.QUATEVOResultadoOperacion.Severidad = nodo.ChildNodes[Nro].InnerText;
                                break;
                            case "_01:Codigo":
                                _response.QUATEVOResultadoOperacion.Codigo = nodo.ChildNodes[Nro].InnerText;
                                break;
                            case "_01:Descripcion":
                                _response.QUATEVOResultadoOperacion.Descripcion = nodo.ChildNodes[Nro].InnerText;
                                break;
                        }
                    }

                    if (_response.QUATEVOResultadoOperacion.Codigo == "00")
                    {
                        Exitoso = true;
                    }
                    else
                    {
                        // A code other than "00" is passed to Resultado as is; for example,
                        // service code "15" reaches the caller as Resultado.Codigo "15" with the
                        // service description.
                        _response.Resultado.Codigo = _response.QUATEVOResultadoOperacion.Codigo;
                        _response.Resultado.Descripcion = _response.QUATEVOResultadoOperacion.Descripcion.ToString();
                    }
                }
            }
        }
        private void Datos()
        {
            XmlNamespaceManager xnm = new XmlNamespaceManager(_xmlDocumentResponse.NameTable);
            xnm.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            xnm.AddNamespace("_0", "http://ws.ixdebex.com.ar/webservices/administracioncliente/crearclienteresponse/2_0_0");
            xnm.AddNamespace("_01", "http://ws.ixdebex.com.ar/webservices/globales/bgbaresultadooperacion/2_0_0");

            XmlNode nodoDatos = _xmlDocumentResponse.SelectSingleNode("//_0:Datos", xnm);

            if (nodoDatos != null && nodoDatos.ChildNodes.Count > 0)
            {
                for (int Nro = 0; Nro < nodoDatos.ChildNodes.Count; Nro++)
                {
                    // The first _0:IdPersona child decides the outcome: its text becomes
                    // Resultado.Descripcion, and Codigo is forced to "00" with Valido set to true.
                    // Without one, Resultado keeps whatever it had.
                    if (nodoDatos.ChildNodes[Nro].Name == "_0:IdPersona")
                    {
                        _response.Resultado.Codigo = "00";
                        _response.Resultado.Valido = true;
                        _response.Resultado.Descripcion = nodoDatos.ChildNodes[Nro].InnerText;
                        break;
                    }
                }
            }
        }
    }
}
