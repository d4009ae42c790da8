/*
 * Abstract base for repositories that make SOAP calls through SOAPGeneric. Each call passes a SOAP
 * action with the body and returns the response as an XmlDocument. The client's PostData is copied
 * after each successful send, so PostData holds the most recent request. Overloads taking servicio
 * ignore Ambiente. The others use Ambiente's URL, mock flag and canned response.
 * WithResiliencyPolicy variants hand the per-instance registry to the client.
 */
using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using Fenberel.Core.Interfaces;
using Fenberel.Core.Services.Resiliency;
using Polly.Registry;
using Serilog;
using System.Xml;

namespace Fenberel.Core.Services
{
    public abstract class SibelBaseRepository : IGenericSibelRepository
    {
        /// <summary>
        /// Created once per instance, so all resiliency calls on this repository share one circuit
        /// breaker.
        /// </summary>
        private IReadOnlyPolicyRegistry<string> _registry;
        private string _postdata;

        public ConfiguracionAmbiente Ambiente { get; set; }
        public ILogger Logger { get; set; }

        protected SibelBaseRepository()
        {
            _registry = ResiliencyPolicyRegistryConfig.BuildPolicyRegistry();
        }

        public string PostData { get => _postdata; }

        public virtual XmlDocument Ejecutar(string servicio, string body, string action)
        {
            // Only the address is given, so Ambiente's mock settings do not apply here.
            SOAPGeneric rest = new SOAPGeneric(servicio);
            XmlDocument response = rest.EnviarMensaje(body, action);
            _postdata = rest.PostData;
            return response;
        }

        public virtual XmlDocument EjecutarWithResiliencyPolicy(string servicio, string body, string action)
        {
            // Same as Ejecutar(servicio, body, action), with the registry passed so the send runs
            // under the resiliency policy.
            SOAPGeneric rest = new SOAPGeneric(servicio, _registry);
            XmlDocument response = rest.EnviarMensajeWithResiliencyPolicy(body, action);
            _postdata = rest.PostData;
            return response;
        }

        public virtual XmlDocument Ejecutar(string body, string action)
        {
            // Requires Ambiente to be set, since its URL, mock flag and canned response build the
            // client.
            SOAPGeneric rest = new SOAPGeneric(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta);
            XmlDocument response = rest.EnviarMensaje(body, action);
            _postdata = rest.PostData;
            return response;
        }
        public virtual XmlDocument EjecutarWithResiliencyPolicy(string body, string action)
        {
            // Resiliency twin of the Ambiente-based overload above.
            SOAPGeneric rest = new SOAPGeneric(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, _registry);
            XmlDocument response = rest.EnviarMensajeWithResiliencyPolicy(body, action);
            _postdata = rest.PostData;
            return response;
        }
    }
}
