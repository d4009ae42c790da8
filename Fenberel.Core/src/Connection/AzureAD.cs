/*
 * Sends one HTTP request with a body to a URL, method and content type fixed at construction, and
 * returns the response body as text. Each call to EnviarMensaje encodes the body as UTF-8 and adds
 * the headers from encabezados. It adds a bearer token when one is given, writes the body, then
 * reads the whole response.
 */
namespace Fenberel.Core.Connection
{
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Http;
    using System.Text;

    /// <summary>
    /// Conexion AD
    /// </summary>
    public class AzureAD
    {
        private string _url = string.Empty;
        private HttpMethod _metodo = HttpMethod.Get;
        private string _contentType = string.Empty;

        /// <summary>
        /// The three values are kept for every later call, so one instance always targets the same
        /// endpoint with the same method and content type.
        /// </summary>
        public AzureAD(string url, HttpMethod metodo, string contentType)
        {
            _url = url;
            _metodo = metodo;
            _contentType = contentType;
        }

        /// <summary>
        /// Encabezados la llamada al webservices
        /// </summary>
        public Dictionary<string, string> encabezados { get; set; } = new Dictionary<string, string>();

        public Dictionary<string, string> urlParametros { get; set; } = new Dictionary<string, string>();

        public string authorization { get; set; }

        /// <summary>
        /// Envia el mensaje al servicio y devuelve la respuesta
        /// </summary>
        public string EnviarMensaje(string body, string token)
        {
            string respuesta = string.Empty;
            // ContentLength is taken from the byte count, not the string length: "año" is 3
            // characters but 4 bytes in UTF-8, and 4 is what is sent.
            byte[] data = Encoding.UTF8.GetBytes(body);

            HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(_url);
            httpRequest.Method = _metodo.Method;
            httpRequest.ContentLength = data.Length;
            httpRequest.ContentType = _contentType;
            httpRequest.ContentLength = data.Length;

            // Entries are added as given; WebHeaderCollection rejects headers that HttpWebRequest
            // exposes as properties, such as Content-Type, with an ArgumentException.
            foreach (var key in this.encabezados)
            {
                httpRequest.Headers.Add(key.Key, key.Value);
            }

            // A null or empty token sends no Authorization header, so an unauthenticated call is
            // made rather than one with "Bearer " and nothing after it.
            if (!string.IsNullOrEmpty(token))
            {
                httpRequest.Headers.Add("Authorization", "Bearer " + token);
            }

            // The body must be fully written and the stream closed before GetResponse is called.
            Stream stream = httpRequest.GetRequestStream();
            stream.Write(data, 0, data.Length);
            stream.Close();

            // GetResponse throws WebException for error status codes, so callers get an exception
            // instead of an error body in respuesta.
            using (StreamReader reader = new StreamReader(httpRequest.GetResponse().GetResponseStream(), Encoding.UTF8))
            {
                respuesta = reader.ReadToEnd();
            }

            return respuesta;
        }
    }
}
