/*
 * Returns a canned SOAP reply: the response text given at construction is parsed into a new
 * XmlDocument on each call, and the message argument is not used. Both send methods behave the
 * same, and the registry passed to two of the constructors is only stored.
 */
using Fenberel.Core.Helpers;
using Fenberel.Core.Services.Resiliency;
using Polly;
using Polly.CircuitBreaker;
using Polly.Registry;
using Serilog;
using System;
using System.Xml;

namespace Fenberel.Core.Connection
{
    public class SOAPAD
    {
        private const bool _esMock = true;
        private string _url = String.Empty;
        private string _postdata;
        private string _respuesta = String.Empty;
        private readonly IReadOnlyPolicyRegistry<string> _registry;
        public string PostData { get { return this._postdata; } }

        /// <summary>
        /// Constructors without a response leave it as String.Empty, which LoadXml rejects with an
        /// XmlException. Sends therefore succeed only after a constructor that takes a response.
        /// </summary>
        public SOAPAD(string url)
        {
            _url = url;
        }

        public SOAPAD(string url, IReadOnlyPolicyRegistry<string> registry)
        {
            _url = url;
            this._registry = registry;
        }

        public SOAPAD(string url, bool esMock, string respuesta)
        {
            _url = url;
            _respuesta = respuesta;
        }

        public SOAPAD(string url, bool esMock, string respuesta, IReadOnlyPolicyRegistry<string> registry)
        {
            _url = url;
            _respuesta = respuesta;
            this._registry = registry;
        }

        public XmlDocument EnviarMensaje(string mensaje)
        {
            XmlDocument xmlResp = new XmlDocument();
            xmlResp.LoadXml(this._respuesta);
            return xmlResp;
        }
        public XmlDocument EnviarMensajeWithResiliencyPolicy(string mensaje)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(this._respuesta);
            return doc;
        }
    }
}
