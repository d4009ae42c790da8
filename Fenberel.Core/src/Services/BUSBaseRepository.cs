/*
 * Abstract base for repositories that make SOAP calls through SOAPAD and return the response as an
 * XmlDocument. After each call the client's PostData is copied into this instance, so PostData
 * reflects the most recent request made through it. If the send throws, that copy is skipped and
 * PostData keeps the previous value.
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
    public abstract class BUSBaseRepository : IGenericRepository
    {
        /// <summary>
        /// Built once per instance, so the resiliency calls on one repository share circuit-breaker
        /// state.
        /// </summary>
        private IReadOnlyPolicyRegistry<string> _registry;
        private string _postdata;

        public ConfiguracionAmbiente Ambiente { get; set; }
        public ILogger Logger { get; set; }

        protected BUSBaseRepository()
        {
            _registry = ResiliencyPolicyRegistryConfig.BuildPolicyRegistry();
        }

        public string PostData { get => _postdata; }

        public virtual XmlDocument Ejecutar(string servicio, string body)
        {
            // Only the service address is given, so no mock flag or canned response from Ambiente
            // applies to this call.
            SOAPAD rest = new SOAPAD(servicio);
            XmlDocument response = rest.EnviarMensaje(body);
            _postdata = rest.PostData;
            return response;
        }

        public virtual XmlDocument EjecutarWithResiliencyPolicy(string servicio, string body)
        {
            SOAPAD rest = new SOAPAD(servicio, _registry);
            XmlDocument response = rest.EnviarMensajeWithResiliencyPolicy(body);
            _postdata = rest.PostData;
            return response;
        }

        public virtual XmlDocument Ejecutar(string body)
        {
            // Uses Ambiente's URL, mock flag and canned response, so Ambiente must be set first.
            SOAPAD rest = new SOAPAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta);
            XmlDocument response = rest.EnviarMensaje(body);
            _postdata = rest.PostData;
            return response;
        }
        public virtual XmlDocument EjecutarWithResiliencyPolicy(string body)
        {
            // Same as Ejecutar(string body), with the registry passed so the send runs under the
            // resiliency policy.
            SOAPAD rest = new SOAPAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, _registry);
            XmlDocument response = rest.EnviarMensajeWithResiliencyPolicy(body);
            _postdata = rest.PostData;
            return response;
        }
    }
}
