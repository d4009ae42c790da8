/*
 * Abstract base for repositories that call REST services through RestAD. Every method builds a new
 * RestAD with an Authorization value read from the "AuthorizationPom" setting (empty if absent)
 * and an "id_channel" header read from configuration (default "sucursal"), then sends one request
 * and returns its result. Each plain method has a WithResiliencyPolicy twin that also hands the
 * instance's policy registry to RestAD and calls its EnviarMensajeWithResiliencyPolicy. Every
 * method reads Ambiente.esMock and Ambiente.Respuesta, so Ambiente must be assigned before any
 * call.
 */
using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Core.Interfaces;
using Fenberel.Core.Services.Resiliency;
using Polly.Registry;
using RestSharp;
using Serilog;
using System.Collections.Generic;

namespace Fenberel.Services
{
    public abstract class POMBaseRepository: IGenericPOMRepository
    {
        /// <summary>
        /// Built once in the constructor and shared by every resiliency call on this instance. The
        /// registry holds a circuit breaker, so failures from one call can leave the circuit open
        /// for later calls on the same instance. Other instances build their own registry and keep
        /// separate breaker state.
        /// </summary>
        private IReadOnlyPolicyRegistry<string> _registry;
        /// <summary>
        /// Empty after construction and filled by subclasses. Only EjecutarSolicitud reads it; each
        /// key is also looked up in configuration, and the stored value is used only as the
        /// fallback.
        /// </summary>
        protected Dictionary<string, string> _headers;
        protected POMBaseRepository()
        {
            _registry = ResiliencyPolicyRegistryConfig.BuildPolicyRegistry();
            _headers = new Dictionary<string, string>();
        }
        /// <summary>
        /// Supplies the URL, mock flag, canned response and verb used by the methods below. A null
        /// Ambiente makes every method throw before any request is built.
        /// </summary>
        public ConfiguracionAmbiente Ambiente { get; set; }
        public ILogger Logger { get; set; }

        public virtual string Ejecutar(string body)
        {
            // Always POST, whatever Ambiente.Verbo says. The body goes to Ambiente.URL, followed
            // by an empty string and true as the last two arguments.
            return new RestAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, Method.POST)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal")}
                }
            }.EnviarMensaje(Ambiente.URL, body, Method.POST, "", true);
        }

        public virtual string EjecutarWithResiliencyPolicy(string body)
        {
            // Same request as Ejecutar(string body), with the registry passed to the client so the
            // send runs under the resiliency policy.
            return new RestAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, Method.POST, _registry)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal")}
                }
            }.EnviarMensajeWithResiliencyPolicy(Ambiente.URL, body, Method.POST, "", true);
        }

        /// <summary>
        /// Uses Ambiente.Verbo. Callers pass the service URL, which goes as both the first and
        /// second argument of EnviarMensaje; Ambiente.URL is not passed to that call.
        /// </summary>
        public virtual string Ejecutar(string url, string token)
        {
            // The token goes as the fourth argument of EnviarMensaje.
            return new RestAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, Ambiente.Verbo)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal")}
                }
            }.EnviarMensaje(url, url, Ambiente.Verbo, token);
        }

        /// <summary>
        /// Unlike the plain overload, this sends to Ambiente.URL rather than passing its first
        /// argument twice.
        /// </summary>
        public virtual string EjecutarWithResiliencyPolicy(string body, string token)
        {
            return new RestAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, Ambiente.Verbo, _registry)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal")}
                }
            }.EnviarMensajeWithResiliencyPolicy(Ambiente.URL, body, Ambiente.Verbo, token);
        }

        public virtual byte[] EjecutarDescargaDeArchivo(string body, string token)
        {
            // Returns raw bytes instead of a string. The body argument is passed as both the first
            // and second argument of EnviarMensajeDescargar, and Ambiente.Verbo sets the verb.
            return new RestAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, Ambiente.Verbo)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal")}
                }
            }.EnviarMensajeDescargar(body, body, Ambiente.Verbo, token);
        }

        public virtual string Ejecutar(string servicio, string body, Method metodo = Method.GET)
        {
            // servicio is both the client's base URL and the send target, so Ambiente.URL is not
            // used here. The second argument is an empty string, and body goes in the fourth
            // position, where other overloads pass a token. With no verb given, the request is a
            // GET.
            return new RestAD(servicio, Ambiente.esMock, Ambiente.Respuesta, metodo)
            {
                 Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                 Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal")}
                }
            }.EnviarMensaje(servicio, "", metodo, body);
        }

        public virtual string EjecutarWithResiliencyPolicy(string servicio, string body, Method metodo = Method.GET)
        {
            // Mirrors the overload above, with the registry added to the client.
            return new RestAD(servicio, Ambiente.esMock, Ambiente.Respuesta, metodo, _registry)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal")}
                }
            }.EnviarMensajeWithResiliencyPolicy(servicio, "", metodo, body);
        }

        /// <summary>
        /// Only the exact, case-sensitive string "POST" selects POST, and any other value falls
        /// back to GET. The request goes to servicio.
        /// </summary>
        public virtual string Ejecutar(string servicio, string body, string _metodo)
        {
            if (_metodo == "POST")
            {
                return new RestAD(servicio, Ambiente.esMock, Ambiente.Respuesta, Method.POST)
                {
                    Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                    Encabezados =
                    {
                        { "id_channel", Configuracion.Obtener("id_channel", "sucursal") }
                    }
                }.EnviarMensaje(servicio, "", Method.POST, body);
            }
            else
            {
                return new RestAD(servicio, Ambiente.esMock, Ambiente.Respuesta, Method.GET)
                {
                    Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                    Encabezados =
                    {
                        { "id_channel", Configuracion.Obtener("id_channel", "sucursal") }
                    }
                }.EnviarMensaje(servicio, "", Method.GET, body);
            }
        }

        public virtual string EjecutarWithResiliencyPolicy(string servicio, string body, string _metodo)
        {
            // The same exact-match rule as the plain overload applies. For example, "post" or null
            // both take the GET branch.
            if (_metodo == "POST")
            {
                return new RestAD(servicio, Ambiente.esMock, Ambiente.Respuesta, Method.POST, _registry)
                {
                    Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                    Encabezados =
                    {
                        { "id_channel", Configuracion.Obtener("id_channel", "sucursal") }
                    }
                }.EnviarMensajeWithResiliencyPolicy(servicio, "", Method.POST, body);
            }
            else
            {
                return new RestAD(servicio, Ambiente.esMock, Ambiente.Respuesta, Method.GET, _registry)
                {
                    Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                    Encabezados =
                    {
                        { "id_channel", Configuracion.Obtener("id_channel", "sucursal") }
                    }
                }.EnviarMensajeWithResiliencyPolicy(servicio, "", Method.GET, body);
            }
        }

        public virtual string EjecutarPost(string servicio, string body, string token)
        {
            // The client is built on Ambiente.URL, but the message is sent to servicio with POST,
            // whatever Ambiente.Verbo says.
            return new RestAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, Method.POST)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal") }
                }
            }.EnviarMensaje(servicio, body, Method.POST, token);
        }

        public virtual string EjecutarPostWithResiliency(string servicio, string body, string token)
        {
            // Resiliency twin of EjecutarPost, sending to servicio with POST.
            return new RestAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, Method.POST, _registry)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal") }
                }
            }.EnviarMensajeWithResiliencyPolicy(servicio, body, Method.POST, token);
        }

        public virtual string EjecutarSolicitud(string urlServicio, string body, string token)
        {
            // The client is kept in a variable so the extra headers below can be added before
            // sending.
            var restAD = new RestAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, Ambiente.Verbo)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal") }
                }
            };
            // Adds one header per _headers entry after id_channel. For example, an entry ("canal",
            // "web") sends the configured value of "canal", or "web" if that setting is missing.
            foreach (KeyValuePair<string, string> header in _headers)
            {
                restAD.Encabezados.Add(header.Key, Configuracion.Obtener(header.Key, header.Value)); 
            }
            // Sends to urlServicio with Ambiente.Verbo, and the token goes as the fourth argument.
            return restAD.EnviarMensaje(urlServicio, body, Ambiente.Verbo, token);
        }

        public virtual string EjecutarSolicitudWithResiliencyPolicy(string urlServicio, string body, string token)
        {
            // Adds only the id_channel entry to Encabezados and sends the body to Ambiente.URL
            // with Ambiente.Verbo.
            return new RestAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, Ambiente.Verbo, _registry)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty),
                Encabezados =
                {
                    { "id_channel", Configuracion.Obtener("id_channel", "sucursal") }
                }
            }.EnviarMensajeWithResiliencyPolicy(Ambiente.URL, body, Ambiente.Verbo, token);
        }
    }
}
