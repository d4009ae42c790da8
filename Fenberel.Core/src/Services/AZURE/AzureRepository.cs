using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using System.Net.Http;

namespace Fenberel.Core.Services.AZURE
{
    /// <summary>
    /// Base for the Azure AD calls, which really go over HTTP through AzureAD to the URL given.
    /// </summary>
    public abstract class AzureRepository
    {
        public ConfiguracionAmbiente Ambiente { get; set; }

        public virtual string EjecutarSolicitud(string url, string body, string token, HttpMethod metodo, string contentType)
        {
            return new AzureAD(url, metodo, contentType).EnviarMensaje(body, token);
        }
    }
}
