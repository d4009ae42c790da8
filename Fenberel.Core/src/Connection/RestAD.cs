/*
 * Returns a fixed response text set at construction instead of sending HTTP requests. Each send
 * method ignores its service, message, method and token arguments and hands back that stored text,
 * or its ASCII bytes for downloads. The two constructors differ only in whether a policy registry
 * is kept.
 */
using Fenberel.Core.Helpers;
using Fenberel.Core.Services.Resiliency;
using Polly;
using Polly.CircuitBreaker;
using Polly.Registry;
using RestSharp;
using Serilog;
using System;
using System.Collections.Generic;
using System.Text;

namespace Fenberel.Core.Connection
{
    public class RestAD
    {
        private const bool _esMock = true;
        private string _url = String.Empty;
        private string _respuesta = String.Empty;
        private RestSharp.Method _metodo;
        private readonly IReadOnlyPolicyRegistry<string> _registry;

        public string Authorization { get; set; }
        public Dictionary<string, string> Encabezados { get; set; } = new Dictionary<string, string>();

        public RestAD(string url, bool esMock, string respuesta, RestSharp.Method metodo)
        {
            _url = url;
            _respuesta = respuesta;
            this._metodo = metodo;
        }

        /// <summary>
        /// Same as the other constructor, but also keeps the registry. Neither constructor stores
        /// the esMock flag.
        /// </summary>
        public RestAD(string url, bool esMock, string respuesta, RestSharp.Method metodo, IReadOnlyPolicyRegistry<string> registry)
        {
            _url = url;
            _respuesta = respuesta;
            this._metodo = metodo;
            this._registry = registry;
        }

        public string EnviarMensaje(string servicio, string mensaje, RestSharp.Method metodo, string token, bool tokenRequest = false)
        {
            return _respuesta;
        }

        public string EnviarMensajeWithResiliencyPolicy(string servicio, string mensaje, RestSharp.Method metodo, string token, bool tokenRequest = false)
        {
            return _respuesta;
        }

        public byte[] EnviarMensajeDescargar(string servicio, string mensaje, RestSharp.Method metodo, string token, bool tokenRequest = false)
        {
            // Encoding.ASCII turns each character above 127 into '?', so a stored response of
            // "año" comes back as the bytes of "a?o".
            return Encoding.ASCII.GetBytes(_respuesta);
        }
    }
}
