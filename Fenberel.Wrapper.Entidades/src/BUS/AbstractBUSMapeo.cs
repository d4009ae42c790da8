/*
 * Base for classes that read a SOAP response: CargarNamespaces stores the XmlDocument and builds
 * an XmlNamespaceManager with six prefixes, for use with SelectNodes or SelectSingleNode. Call it
 * before reading _namespaces or _xmlDocumentResponse, because both stay null until then.
 */
using System.Xml;

namespace Fenberel.Wrapper.Entidades.BUS
{
    public abstract class AbstractBUSMapeo
    {
        public XmlNamespaceManager _namespaces;
        public bool Exitoso { get; set; }
        public XmlDocument _xmlDocumentResponse { get; set; }

        public void CargarNamespaces(XmlDocument _xmlDocument)
        {

            _xmlDocumentResponse = _xmlDocument;
            // Built on the document's own NameTable so prefixes resolve against the same atomized
            // names; a prefix matches only its exact URI.
            _namespaces = new XmlNamespaceManager(this._xmlDocumentResponse.NameTable);
            _namespaces.AddNamespace("soapenv", "http://schemas.xmlsoap.org/soap/envelope");
            _namespaces.AddNamespace("n3", "http://www.w3.org/2003/05/soap-envelope");
            _namespaces.AddNamespace("n", "http://www.informatica.com/wsdl/");
            _namespaces.AddNamespace("n5", "http://schemas.xmlsoap.org/soap/envelope/");
            _namespaces.AddNamespace("n7", "http://schemas.xmlsoap.org/wsdl/");
            _namespaces.AddNamespace("xsi", "http://www.w3.org/2001/XMLSchema-instance");
        }
    }
}
