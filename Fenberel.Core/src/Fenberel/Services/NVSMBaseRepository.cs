using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using RestSharp;
using Serilog;

namespace Fenberel.Services
{
    /// <summary>
    /// Base for the NV person services. Like POMBaseRepository, each call goes through RestAD with
    /// the AuthorizationPom value, and its answer is the text of Ambiente.Respuesta.
    /// </summary>
    public abstract class NVSMBaseRepository
    {
        public ConfiguracionAmbiente Ambiente { get; set; }
        public ILogger Logger { get; set; }

        /// <summary>
        /// POSTs the body to Ambiente.URL.
        /// </summary>
        public virtual string Ejecutar(string body)
        {
            return new RestAD(Ambiente.URL, Ambiente.esMock, Ambiente.Respuesta, Method.POST)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty)
            }.EnviarMensaje(Ambiente.URL, body, Method.POST, string.Empty);
        }

        /// <summary>
        /// GETs the person's replica; Ambiente.URL takes {0} person id, {1} file number,
        /// {2} organization type and {3} organization id.
        /// </summary>
        public virtual string Ejecutar(string idPersona, string legajo, string tipoOrgInterna, string idOrgInterna)
        {
            string url = Ambiente.URL?.Replace("{0}", idPersona).Replace("{1}", legajo).Replace("{2}", tipoOrgInterna).Replace("{3}", idOrgInterna);
            return new RestAD(url, Ambiente.esMock, Ambiente.Respuesta, Method.GET)
            {
                Authorization = Configuracion.Obtener("AuthorizationPom", string.Empty)
            }.EnviarMensaje(url, string.Empty, Method.GET, string.Empty);
        }
    }
}
