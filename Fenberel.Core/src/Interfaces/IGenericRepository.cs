using Fenberel.Core.Domain;
using Serilog;
using System.Xml;

namespace Fenberel.Core.Interfaces
{
    /// <summary>
    /// SOAP repositories (BUS, WSH, YPRM): the answer is an XML document.
    /// </summary>
    public interface IGenericRepository
    {
        ConfiguracionAmbiente Ambiente { get; set; }

        ILogger Logger { get; set; }

        XmlDocument Ejecutar(string servicio, string body);

        XmlDocument EjecutarWithResiliencyPolicy(string servicio, string body);

        XmlDocument Ejecutar(string body);
    }
}
