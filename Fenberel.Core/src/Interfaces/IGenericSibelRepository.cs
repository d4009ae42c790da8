/*
 * Declares SOAP calls that answer with an XmlDocument and take the SOAPAction as action, with or
 * without a service. Each has a WithResiliencyPolicy twin.
 */
using Fenberel.Core.Domain;
using Serilog;
using System.Xml;

namespace Fenberel.Core.Interfaces
{
    /// <summary>
    /// SOAP repositories that send a SOAPAction with each call.
    /// </summary>
    public interface IGenericSibelRepository
    {
        ConfiguracionAmbiente Ambiente { get; set; }

        ILogger Logger { get; set; }

        string PostData { get; }

        XmlDocument Ejecutar(string servicio, string body, string action);

        XmlDocument EjecutarWithResiliencyPolicy(string servicio, string body, string action);

        XmlDocument Ejecutar(string body, string action);

        XmlDocument EjecutarWithResiliencyPolicy(string body, string action);
    }
}
