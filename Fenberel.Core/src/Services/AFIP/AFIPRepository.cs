using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using RestSharp;
using Serilog;

namespace Fenberel.Core.Services.AFIP
{
    /// <summary>
    /// Base for the tax registry lookups. Like the POM repositories, the call goes through RestAD
    /// and its answer is the text of Ambiente.Respuesta. Ambiente must be set first.
    /// </summary>
    public abstract class AFIPRepository
    {
        public ConfiguracionAmbiente Ambiente { get; set; }
        public ILogger Logger { get; set; }

        /// <summary>
        /// GETs the person with that CUIT; "{0}" in Ambiente.URL is the CUIT.
        /// </summary>
        public virtual string Ejecutar(string cuit)
        {
            string url = Ambiente.URL?.Replace("{0}", cuit);
            return new RestAD(url, Ambiente.esMock, Ambiente.Respuesta, Method.GET).EnviarMensaje(url, string.Empty, Method.GET, string.Empty);
        }
    }
}
