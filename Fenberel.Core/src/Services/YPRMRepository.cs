/*
 * Abstract base for repositories that make SOAP calls through SOAPAD and return the response as an
 * XmlDocument. Each successful call copies the client's PostData, so PostData shows the most
 * recent request. The overloads taking servicio ignore Ambiente, while the others use Ambiente's
 * URL, mock flag and canned response. The WithResiliencyPolicy variants pass this instance's
 * policy registry to the client.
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
    public abstract class YPRMRepository : IGenericRepository
    {
        /// <summary>
        /// Created once per instance, so every resiliency call on this repository shares one
        /// circuit breaker.
        /// </summary>
        private IReadOnlyPolicyRegistry<string> _registry;

        private string _postdata;

        public ConfiguracionAmbiente Ambiente { get; set; }
        public ILogger Logger { get; set; }

        protected YPRMRepository()
        {
            _registry = ResiliencyPolicyRegistryConfig.BuildPolicyRegistry();
        }

        /// <summary>
        /// Holds the value from the last successful call. It is null until a call completes.
        /// </summary>
        public string PostData { get => _postdata; }

        public virtual XmlDocument Ejecutar(string servicio, string body)
        {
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

        public virtual XmlDocument Ejecutar(string body)
        {
            // Ambiente must be assigned before this call.
            SOAPAD rest = new SOAPAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta);
            XmlDocument response = rest.EnviarMensaje(body);
            _postdata = rest.PostData;
            return response;
        }

        public virtual XmlDocument EjecutarWithResiliencyPolicy(string body)
        {
            // Resiliency twin of Ejecutar(string body), built from the same Ambiente values.
            SOAPAD rest = new SOAPAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, _registry);
            XmlDocument response = rest.EnviarMensajeWithResiliencyPolicy(body);
            _postdata = rest.PostData;
            return response;
        }
    }
}
