// Stand-in for the outside services that Fenberel's back end really calls over HTTP, which can't
// be had here: SIBEL's claim-number SOAP service (Sibel.cs) and Azure AD's token and invitation
// endpoints (AzureAd.cs). It listens on 127.0.0.1 (port: first argument, 8090 by default),
// answers from what it receives and checks no credentials. start.sh runs it beside the program.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace ServiciosExternos
{
    public static class Programa
    {
        public static void Main(string[] args)
        {
            string puerto = args.Length > 0 ? args[0] : "8090";
            HttpListener escucha = new HttpListener();
            escucha.Prefixes.Add("http://127.0.0.1:" + puerto + "/");
            escucha.Start();
            Console.WriteLine("Servicios externos en http://127.0.0.1:" + puerto + "/");
            while (true)
            {
                // Requests are handled one at a time on this thread, so a slow request delays the
                // next one; the real services answer concurrently.
                Atender(escucha.GetContext());
            }
        }

        private static void Atender(HttpListenerContext contexto)
        {
            Respuesta respuesta;
            try
            {
                string cuerpo = new StreamReader(contexto.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string ruta = contexto.Request.Url.AbsolutePath;
                if (contexto.Request.HttpMethod != "POST")
                {
                    respuesta = new Respuesta(405, "text/plain", "Solo POST");
                }
                else if (ruta.EndsWith("/oauth2/v2.0/token", StringComparison.Ordinal))
                {
                    respuesta = AzureAd.Token(cuerpo);
                }
                else if (ruta.EndsWith("/invitations", StringComparison.Ordinal))
                {
                    respuesta = AzureAd.Invitacion(cuerpo, contexto.Request.Headers["Authorization"]);
                }
                else if (ruta.StartsWith("/sibel/", StringComparison.Ordinal))
                {
                    respuesta = Sibel.NumeroReclamo(cuerpo);
                }
                else
                {
                    respuesta = new Respuesta(404, "text/plain", "No existe " + ruta);
                }
            }
            catch (Exception ex)
            {
                // Any failure comes back as HTTP 500 with the exception message as plain text,
                // unlike Azure AD, which returns its errors as JSON.
                respuesta = new Respuesta(500, "text/plain", ex.Message);
            }

            byte[] datos = Encoding.UTF8.GetBytes(respuesta.Cuerpo);
            contexto.Response.StatusCode = respuesta.Estado;
            contexto.Response.ContentType = respuesta.Tipo;
            contexto.Response.ContentLength64 = datos.Length;
            contexto.Response.OutputStream.Write(datos, 0, datos.Length);
            contexto.Response.Close();
        }
    }

    public class Respuesta
    {
        public Respuesta(int estado, string tipo, string cuerpo)
        {
            this.Estado = estado;
            this.Tipo = tipo;
            this.Cuerpo = cuerpo;
        }

        public int Estado { get; private set; }

        public string Tipo { get; private set; }

        public string Cuerpo { get; private set; }
    }
}
