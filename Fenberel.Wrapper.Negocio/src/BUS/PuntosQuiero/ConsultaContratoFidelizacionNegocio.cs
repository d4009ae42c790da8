/*
 * Queries a configured SOAP service for one person's ContratoFidelizacion data and returns an
 * ObtenerContratoFidelizacionPorIdClienteResponse. The request body comes from the
 * Datosdeconfiguracion template, with the serialized header in {0} and the escaped person id in
 * {1}. Ejecutar, inherited from BUSBaseRepository, takes that text and returns the reply, which
 * PuntosQuieroMapeo writes into the response. Each stage is logged through DataLogInterno, and the
 * log MessageId is stamped on the response before it is returned.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.PuntosQuiero;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Log;
using Serilog.Events;
using System;
using System.Security;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.PuntosQuiero
{
    public class ConsultaContratoFidelizacionNegocio : BUSBaseRepository
    {
        private DataLogInterno DataLogInterno = null;
        /// <summary>
        /// DataLogInterno stays null with this constructor, yet
        /// ObtenerContratoFidelizacionPorIdCliente logs through it on every path, so that method
        /// needs the two-argument constructor.
        /// </summary>
        public ConsultaContratoFidelizacionNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        public ConsultaContratoFidelizacionNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            // Mutates the DataLogInterno passed in, tagging it with this service's URL.
            DataLogInterno.Servicio = Ambiente.URL;
        }


        public ObtenerContratoFidelizacionPorIdClienteResponse ObtenerContratoFidelizacionPorIdCliente(EncabezadoBusRequest header, string IdPersona)
        {
            ObtenerContratoFidelizacionPorIdClienteResponse response = new ObtenerContratoFidelizacionPorIdClienteResponse();
            XmlDocument xmlDocument = new XmlDocument();

            string lEndPointUrl = Ambiente.URL;

            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"{lEndPointUrl}", TipoLog.Configuracion));

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Inicio Armado de Header"));

                string messagePorFecha = Ambiente.Datosdeconfiguracion;
                messagePorFecha = messagePorFecha.Replace("{0}", Misc.Serializar(header, $"http://ws.ixdebex.com.ar/webservices/globales/bgbaheader/2_0_0", "_01"));
                // SecurityElement.Escape replaces XML-special characters with entities, e.g. "x&y"
                // becomes "x&amp;y", so the id lands inside the envelope as text.
                messagePorFecha = messagePorFecha.Replace("{1}", SecurityElement.Escape(IdPersona));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"{messagePorFecha}", TipoLog.Interna));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Fin Armado de Header"));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Voy a ejecutar la invocación al servicio"));

                xmlDocument = Ejecutar(messagePorFecha);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Finalicé la invocación al servicio"));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"{xmlDocument.InnerXml}", TipoLog.XML_Response));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Inicio Mapeo de respuesta del Servicio."));
                PuntosQuieroMapeo mapper = new PuntosQuieroMapeo(xmlDocument);
                mapper.EvaluarRespuesta(response);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Fin Mapeo de respuesta del Servicio."));

                // A non-OK result replaces the response with an error one that keeps the result
                // fields copied by the mapper.
                if (!mapper.Exitoso)
                {
                    response = new ObtenerContratoFidelizacionPorIdClienteResponse(new Evento(TipoEventoEnum.Error), response.QUATEVOResultadoOperacion);
                }
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ConsultaContratoFidelizacionNegocio).Name}", TipoLog.Error), LogEventLevel.Error, ex);
                // Same message, original exception kept as InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs after the possible replacement above, so the MessageId lands on the object
                // actually returned.
                response.QUATEVOResultadoOperacion.MessageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Fin reglas de Negocio del servicio.", TipoLog.Configuracion));
            }


            return response;
        }
    }
}
