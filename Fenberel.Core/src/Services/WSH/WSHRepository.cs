/*
 * Abstract base for repositories that make SOAP calls through SOAPAD and return XmlDocument
 * responses. After each call the client's PostData is stored in this instance. The two Ejecutar
 * overloads are not virtual, so subclasses cannot override them.
 */
using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using Fenberel.Core.Interfaces;
using Fenberel.Core.Services.Resiliency;
using Polly.Registry;
using Serilog;
using System.Xml;

namespace Fenberel.Core.Services.WSH
{
    public abstract class WSHRepository : IGenericRepository
    {
        /// <summary>
        /// Built per instance, so only resiliency calls on this repository share its circuit
        /// breaker.
        /// </summary>
        private IReadOnlyPolicyRegistry<string> _registry;
        private string _postdata;

        public ConfiguracionAmbiente Ambiente { get; set; }
        public ILogger Logger { get; set; }

        protected WSHRepository()
        {
            _registry = ResiliencyPolicyRegistryConfig.BuildPolicyRegistry();
        }

        public XmlDocument Ejecutar(string servicio, string body)
        {
            // Uses only the given address, so Ambiente is not needed for this overload.
            SOAPAD rest = new SOAPAD(servicio);
            XmlDocument response = rest.EnviarMensaje(body);
            _postdata = rest.PostData;
            return response;
        }

        public virtual XmlDocument EjecutarWithResiliencyPolicy(string servicio, string body)
        {
            // Same as Ejecutar(servicio, body), with the registry passed so the send runs under
            // the resiliency policy.
            SOAPAD rest = new SOAPAD(servicio, _registry);
            XmlDocument response = rest.EnviarMensajeWithResiliencyPolicy(body);
            _postdata = rest.PostData;
            return response;
        }

        public XmlDocument Ejecutar(string body)
        {
            // Needs Ambiente set, since its URL, mock flag and canned response build the client.
            SOAPAD rest = new SOAPAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta);
            XmlDocument response = rest.EnviarMensaje(body);
            _postdata = rest.PostData;
            return response;
        }
    }
}
