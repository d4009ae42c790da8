/*
 * Calls a configured SOAP service for one person's mora and legales data and returns the mapped
 * response. The request body comes from a template in the environment configuration. Its {0} and
 * {1} placeholders are filled with the serialized header and the escaped person id. Ejecutar,
 * inherited from BUSBaseRepository, takes the filled template and returns the reply as an
 * XmlDocument. ObtenerDatosBasicosMoraYLegalesMapeo then writes that reply into the response, and
 * each stage is logged through DataLogInterno.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.MoraYLegales;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Log;
using Serilog.Events;
using System;
using System.Security;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.MorayLegales
{
    public class ObtenerDatosBasicosMoraYLegales : BUSBaseRepository
    {
        private DataLogInterno DataLogInterno = null;
        /// <summary>
        /// This constructor leaves DataLogInterno null, while
        /// ObtenerDatosBasicosMoraYLegalesPorIdCliente logs through it unconditionally; that method
        /// needs the two-argument constructor.
        /// </summary>
        public ObtenerDatosBasicosMoraYLegales(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        public ObtenerDatosBasicosMoraYLegales(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            // Writes the service URL into the passed DataLogInterno, so constructing this class
            // changes that shared log context.
            DataLogInterno.Servicio = Ambiente.URL;
        }

        public ObtenerDatosBasicosMoraYLegalesResponse ObtenerDatosBasicosMoraYLegalesPorIdCliente(EncabezadoBusRequest header, string IdPersona)
        {
            ObtenerDatosBasicosMoraYLegalesResponse response = new ObtenerDatosBasicosMoraYLegalesResponse();
            XmlDocument xmlDocument = new XmlDocument();

            string lEndPointUrl = Ambiente.URL;

            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"{lEndPointUrl}", TipoLog.Configuracion));

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Inicio Armado de Header"));

                // The template is filled with string.Replace rather than string.Format, so every
                // occurrence of {0} and {1} is substituted and any other braces are left
                // untouched.
                string messagePorFecha = Ambiente.Datosdeconfiguracion;
                messagePorFecha = messagePorFecha.Replace("{0}", Misc.Serializar(header, $"http://ws.ixdebex.com.ar/webservices/globales/bgbaheader/2_0_0", "_01"));
                // SecurityElement.Escape turns XML-special characters into entities, e.g. "a<b"
                // becomes "a&lt;b", so the id is inserted as text inside the envelope.
                messagePorFecha = messagePorFecha.Replace("{1}", SecurityElement.Escape(IdPersona));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"{messagePorFecha}", TipoLog.Interna));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Fin Armado de Header"));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Voy a ejecutar la invocación al servicio"));

                xmlDocument = Ejecutar(messagePorFecha);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Finalicé la invocación al servicio"));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"{xmlDocument.InnerXml}", TipoLog.XML_Response));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Inicio Mapeo de respuesta del Servicio."));
                ObtenerDatosBasicosMoraYLegalesMapeo mapper = new ObtenerDatosBasicosMoraYLegalesMapeo(xmlDocument);
                mapper.EvaluarRespuesta(response);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Fin Mapeo de respuesta del Servicio."));

                // On a non-OK result the mapped data is dropped and an error response is built,
                // carrying over the Severidad, Codigo and Descripcion already copied from the
                // reply.
                if (!mapper.Exitoso)
                {
                    response = new ObtenerDatosBasicosMoraYLegalesResponse(new Evento(TipoEventoEnum.Error), response.QUATEVOResultadoOperacion);
                }
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ObtenerDatosBasicosMoraYLegales).Name}", TipoLog.Error), LogEventLevel.Error, ex);
                // The rethrown exception keeps the same message and holds the original as
                // InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs after any replacement above, so the returned response carries the log
                // MessageId; when an exception is rethrown, it is set on an object the caller
                // never receives.
                response.QUATEVOResultadoOperacion.MessageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Fin reglas de Negocio del servicio.", TipoLog.Configuracion));
            }


            return response;
        }
    }
}
