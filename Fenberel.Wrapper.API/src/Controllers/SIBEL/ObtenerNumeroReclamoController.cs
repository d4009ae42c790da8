/*
 * Answers a GET with a claim number for an incident id. It tags logs with the SIBEL origin and
 * uses the "ObtenerNumeroReclamo" configuration. ObtenerNumeroReclamo fetches an XmlDocument from
 * Greco inside a Polly retry policy, and the document is serialized to JSON and parsed into a
 * JObject. If every attempt fails, the exception is logged and a message object is returned.
 */
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.SIBEL;
using System;
using System.Web.Http;
using Entidades = Fenberel.Wrapper.Entidades;
using System.Xml;
using Newtonsoft.Json.Linq;

using System.Xml.Xsl;
using Polly.Retry;
using Polly;
using Serilog.Events;

namespace Fenberel.Wrapper.API.Controllers.SIBEL
{
    public class ObtenerNumeroReclamoController : ControllerGenerica
    {

        private Logueo _logueo;

        private String ServiceName = "ObtenerNumeroReclamo";


        public ObtenerNumeroReclamoController()
        {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.SIBEL);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }


        [HttpGet]
        [Route("api/Reclamos/ObtenerNumeroReclamo")]
        public object ObtenerNumeroReclamo(string incidentid)
        {
            object retorno = null;
            //Log Inicio
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Inicio {ServiceName}"));

            try
            {

                var cliente = new ObtenerNumeroReclamo(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);

                //============ Respuesta Sibel
                XmlDocument xmlDocumentResponse = null;

                // Any exception triggers up to three retries, two seconds apart. That makes four
                // attempts in all and at most six seconds of waiting before the last exception
                // reaches the catch.
                RetryPolicy policy = Policy.Handle<Exception>().WaitAndRetry(3, attempt => TimeSpan.FromSeconds(2));



                // Both the fetch and the parse run inside the lambda, so a parse failure also
                // causes a retry. For example, a null document serializes to "null", which
                // JObject.Parse rejects.
                policy.Execute(() =>
                {
                xmlDocumentResponse = cliente.ObtenerNumeroReclamoDesdeGreco(incidentid);

                string json = Newtonsoft.Json.JsonConvert.SerializeObject(xmlDocumentResponse);
                retorno = Newtonsoft.Json.Linq.JObject.Parse(json);

                });



            }
            catch (Exception e)
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Error en {ServiceName}. Excepción: {e?.ToString()}", TipoLog.errorInterno), LogEventLevel.Error);

                // After the retries are used up, a generic error object is returned to
                // the caller.
                retorno = new JObject { ["Message"] = $"Error en {ServiceName}." };
            }

            finally
            {
                //Log Fin
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Fin {ServiceName}"));
            }

            return retorno;
        }

    }
}
