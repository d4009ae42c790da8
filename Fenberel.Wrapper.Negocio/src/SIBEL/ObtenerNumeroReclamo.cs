/*
 * Sends a SOAP request to the SIBEL service and returns the XML response. The request body is the
 * Ambiente.Datosdeconfiguracion template with an incident id filled in, and it goes out through
 * the base class's Ejecutar with a fixed SOAPAction. Each step is logged, and responses that
 * Funciones.VerificarRespuestaBUS flags are rejected. ExecuteSOAP is a standalone HTTP POST of a
 * SOAP body to a given URL.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.Log;
using Serilog.Events;

namespace Fenberel.Wrapper.Negocio.SIBEL
{
    public class ObtenerNumeroReclamo : SibelBaseRepository
    {
        /// <summary>
        /// Set only by the two-argument constructor; ObtenerNumeroReclamoDesdeGreco logs through it
        /// before anything else.
        /// </summary>
        private DataLogInterno DataLogInterno;

        public ObtenerNumeroReclamo(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        public ObtenerNumeroReclamo(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
            // Ambiente has to be assigned first because its URL is copied into the log context
            // here.
            DataLogInterno.Servicio = base.Ambiente.URL;
        }

        public XmlDocument ObtenerNumeroReclamoDesdeGreco(string incidentid)
        {
            XmlDocument respuesta = new XmlDocument();
            string url_ws = base.Ambiente.URL;

            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url_ws, TipoLog.URL), Serilog.Events.LogEventLevel.Information, null);

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"), Serilog.Events.LogEventLevel.Information, null);
                
                string datosdeconfiguracion = base.Ambiente.Datosdeconfiguracion;

                // Every {0} in the template becomes the incident id. For example, a body holding
                // <Id>{0}</Id> with id "ABC" becomes <Id>ABC</Id>, and a template without {0} is
                // sent unchanged.
                datosdeconfiguracion = datosdeconfiguracion.Replace("{0}",  incidentid);
                
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(datosdeconfiguracion, TipoLog.Request), Serilog.Events.LogEventLevel.Information, null);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"), Serilog.Events.LogEventLevel.Information, null);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), Serilog.Events.LogEventLevel.Information, null);
                
                // The verbatim string doubles the quotes, so the value passed includes its
                // surrounding double quotes.
                string action= @"""document/http://siebel.com/CustomUI:BG_spcGeneracion_spcNro_spcOperacion_spcInbound_spcWF_1""";

                respuesta = Ejecutar(datosdeconfiguracion, action);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), Serilog.Events.LogEventLevel.Information, null);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(respuesta.InnerXml, TipoLog.Response), Serilog.Events.LogEventLevel.Information, null);

                // A true result is treated as an error: the response is logged again at Error
                // level and an exception is raised.
                if (Funciones.VerificarRespuestaBUS(respuesta))
                {
                    DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(respuesta.InnerXml, TipoLog.Response), Serilog.Events.LogEventLevel.Error, null);
                    throw new Exception("Error al Ejecutar el Servicio.");
                }
                return respuesta;
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(string.Format($"Error en {typeof(ObtenerNumeroReclamo).Name}"), TipoLog.EXCEPTION), Serilog.Events.LogEventLevel.Error, ex);
                // Every failure, including the one above, leaves as a new Exception with the same
                // message that wraps the original.
                throw new Exception(ex.Message, ex);
            }
        }

        public XmlDocument ExecuteSOAP(string url_ws, string head, string action)
        {
            XmlDocument respuesta = new XmlDocument();

            try
            {
                var endpoint = url_ws;
                var soapAction = action ?? ""; //action debe tener un string vacío, por mas que se deje vacío en la invocación
                var content = Encoding.UTF8.GetBytes(head);
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(endpoint);
                req.ContentType = "text/xml;charset=UTF-8";
                req.Method = "POST";
                // ContentLength must equal the UTF-8 byte count, not the string length, because
                // the body is written as those bytes.
                req.ContentLength = content.Length;
                req.Headers.Add("SOAPAction", soapAction);

                req.ContentType = "text/xml;charset=UTF-8";
                req.Method = "POST";

                // Disposing the request stream completes the body before GetResponse reads the
                // reply.
                using (var stream = req.GetRequestStream())
                {
                    stream.Write(content, 0, content.Length);
                }
                using (var response = req.GetResponse())
                {
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        respuesta.Load(reader);
                    }
                }
                return respuesta;
            }
            catch (Exception ex)
            {
                // Any exception, including the WebException that GetResponse raises for HTTP error
                // statuses, is caught here. The method then returns respuesta as far as it was
                // loaded, which is empty if loading never happened.
                var merror = ex.Message;
                return respuesta;
            }
        }
    }
}
