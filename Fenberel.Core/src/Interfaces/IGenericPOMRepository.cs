/*
 * Declares the REST calls, each answering with the response text except EjecutarDescargaDeArchivo,
 * which answers with bytes. Every other call has a WithResiliency twin with the same arguments,
 * and the overloads differ by whether they take a token, a service and a method, given either as a
 * RestSharp Method or as a string.
 */
using Fenberel.Core.Domain;
using RestSharp;
using Serilog;

namespace Fenberel.Core.Interfaces
{
    /// <summary>
    /// REST repositories (POM): the answer is the text of the response.
    /// </summary>
    public interface IGenericPOMRepository
    {
        ConfiguracionAmbiente Ambiente { get; set; }

        ILogger Logger { get; set; }

        string Ejecutar(string body);

        string EjecutarWithResiliencyPolicy(string body);

        string Ejecutar(string body, string token);

        string EjecutarWithResiliencyPolicy(string body, string token);

        byte[] EjecutarDescargaDeArchivo(string body, string token);

        /// <summary>
        /// A call with two strings, such as Ejecutar(x, y), binds to the (body, token) overload and
        /// not to this one with the GET default, because C# prefers the overload that needs no
        /// default argument; three strings bind to the overload that takes the method as text.
        /// </summary>
        string Ejecutar(string servicio, string body, Method metodo = Method.GET);

        string EjecutarWithResiliencyPolicy(string servicio, string body, Method metodo = Method.GET);

        string Ejecutar(string servicio, string body, string _metodo);

        string EjecutarWithResiliencyPolicy(string servicio, string body, string _metodo);

        string EjecutarPost(string servicio, string body, string token);

        string EjecutarPostWithResiliency(string servicio, string body, string token);

        string EjecutarSolicitud(string urlServicio, string body, string token);

        string EjecutarSolicitudWithResiliencyPolicy(string urlServicio, string body, string token);
    }
}
