/*
 * Posts a SOAP envelope string to one URL over HTTP and returns the response body parsed as an
 * XmlDocument. The URL is fixed at construction, as is the Polly policy registry for the resilient
 * variant. EnviarMensaje sends once. EnviarMensajeWithResiliencyPolicy runs the same build, send
 * and parse steps inside a synchronous policy taken from the registry. Both turn any failure while
 * sending or parsing into a plain Exception whose message ends with the URL.
 */
using Fenberel.Core.Services.Resiliency;
using Polly;
using Polly.Registry;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;

namespace Fenberel.Core.Connection
{
    public class SOAPGeneric
    {
        private const bool _esMock = false;
        private string _url = string.Empty;
        private string _postdata;
        private string _respuesta = string.Empty;
        public string PostData => _postdata;
        private readonly IReadOnlyPolicyRegistry<string> _registry;

        public SOAPGeneric(string url)
        {
            _url = url;
        }

        public SOAPGeneric(string url, IReadOnlyPolicyRegistry<string> registry)
        {
            _url = url;
            _registry = registry;
        }
        public SOAPGeneric(string url, bool esMock, string respuesta)
        {
            _url = url;
            _respuesta = respuesta;
        }

        public SOAPGeneric(string url, bool esMock, string respuesta, IReadOnlyPolicyRegistry<string> registry)
        {
            _url = url;
            _respuesta = respuesta;
            _registry = registry;
        }

        /// <summary>
        /// Sends the whole message in one blocking POST and reads the full response. action goes
        /// into the SOAPAction header exactly as given, with no quoting added.
        /// </summary>
        public XmlDocument EnviarMensaje(string mensaje, string action)
        {
            XmlDocument doc = new XmlDocument();

            try
            {
                // convert soap string to byte array
                byte[] byteArray = Encoding.UTF8.GetBytes(mensaje);
                //creating webrequest
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_url);
                request.ContentType = "text/xml;charset=UTF-8";
                request.Method = "POST";
                // ContentLength counts UTF-8 bytes, not characters: "año" is 3 characters but 4
                // bytes, because ñ encodes as two.
                request.ContentLength = byteArray.Length;
                request.Headers.Add("SOAPAction", action);
                request.ContentType = "text/xml;charset=UTF-8";
                request.Method = "POST";

                using (Stream stream = request.GetRequestStream())
                {

                    // enviar byte array request
                    stream.Write(byteArray, 0, byteArray.Length);

                }

                // GetResponse throws WebException for error status codes such as 500, so a SOAP
                // fault sent with such a status is never parsed; only the exception message
                // reaches the caller.
                using (WebResponse response = request.GetResponse())
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        doc.LoadXml(reader.ReadToEnd());
                    }
                }
                return doc;
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception carrying only the messages of the caught exception
                // and its inner one, plus the URL; the caught exception is not attached as
                // InnerException.
                throw new Exception("Error al invocar el servicio. " + ex.Message + ".\n" + (ex.InnerException != null ? ex.InnerException.Message : "") + ".\nUrl: " + _url);
            }

        }

        /// <summary>
        /// Metodo que envía el mensaje haciendo uso de la libreria Polly, según el registry se debe brindar la repuesta
        /// </summary>
        public XmlDocument EnviarMensajeWithResiliencyPolicy(string mensaje, string action)
        {
            XmlDocument doc = new XmlDocument();

            try
            {
                byte[] byteArray = Encoding.UTF8.GetBytes(mensaje);

                // Needs a constructor that received a registry; with a null registry this line
                // throws inside the try and surfaces as the wrapped exception.
                var RetryAndNestedCircuitBreaker = _registry.Get<ISyncPolicy>(ResiliencyPolicy.WaitAndRetryNestingCircuitBreakerPolicy);
                RetryAndNestedCircuitBreaker.Execute(() =>
                {
                    // The request is built inside the delegate so each attempt the policy makes
                    // gets a fresh HttpWebRequest; a request whose body was already written cannot
                    // be sent again.
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(_url);
                    request.ContentType = "text/xml;charset=UTF-8";
                    request.Method = "POST";
                    request.ContentLength = byteArray.Length;
                    request.Headers.Add("SOAPAction", action);
                    request.ContentType = "text/xml;charset=UTF-8";
                    request.Method = "POST";
                    using (Stream stream = request.GetRequestStream())
                    {
                        stream.Write(byteArray, 0, byteArray.Length);
                    }

                    using (WebResponse response = request.GetResponse())
                    {
                        using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                        {
                            // doc is captured from outside the delegate; each successful LoadXml
                            // replaces its whole content, so after retries it holds the response
                            // of the attempt that succeeded.
                            doc.LoadXml(reader.ReadToEnd());
                        }
                    }
                });

                return doc;
            }
            catch (Exception ex)
            {
                throw new Exception("Error al invocar el servicio. " + ex.Message + ".\n" + (ex.InnerException != null ? ex.InnerException.Message : "") + ".\nUrl: " + _url);
            }

        }
    }
}
