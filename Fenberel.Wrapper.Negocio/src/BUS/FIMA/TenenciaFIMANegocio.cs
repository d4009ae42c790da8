/*
 * Fetches the FIMA holding for one person from a bus service. It fills the environment's XML
 * template with the serialized header and the escaped person id, then sends it through the base
 * repository's Ejecutar. The XML reply goes to TenenciaFIMAMapeo. Every step is written to the
 * shared DataLogInterno, which ObtenerTenenciaFIMA dereferences directly, so it needs the instance
 * built with the two-argument constructor. A reply the mapper does not accept becomes a response
 * that carries a screen-refresh event plus the service's result block. The log message id is
 * copied onto that result block in the finally step.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.FIMA;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Log;
using System;
using System.Security;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.FIMA
{
    public class TenenciaFIMANegocio : BUSBaseRepository
    {
        private DataLogInterno DataLogInterno;
        public TenenciaFIMANegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }
        /// <summary>
        /// Besides storing the logger, copies the service URL into its Servicio field so later log
        /// entries carry it.
        /// </summary>
        public TenenciaFIMANegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            DataLogInterno.Servicio = Ambiente.URL;
        }

        public TenenciaFIMAResponse ObtenerTenenciaFIMA(EncabezadoBusRequest header, string IdPersona)
        {
            TenenciaFIMAResponse response = new TenenciaFIMAResponse();
            XmlDocument xmlDocumentResponse = new XmlDocument();

            string Url = Ambiente.URL;
            // The target URL is logged before the try block, so it is recorded before any request
            // building starts.
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(Url, TipoLog.Informacion));

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));
                string stringXml = this.Ambiente.Datosdeconfiguracion;
                // The template holds {0} for the serialized header and {1} for the person id. The
                // id goes through SecurityElement.Escape so characters such as < or & become
                // entities instead of altering the XML structure.
                stringXml = stringXml.Replace("{0}", Misc.Serializar(header, "http://ws.ixdebex.com.ar/webservices/globales/bgbaheader/2_0_0", "_01"));
                stringXml = stringXml.Replace("{1}", SecurityElement.Escape(IdPersona));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(stringXml, TipoLog.IN));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header")); ;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                xmlDocumentResponse = base.Ejecutar(stringXml);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(xmlDocumentResponse.InnerXml, TipoLog.OUT));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Inicio Mapeo de respuesta del Servicio."));
                TenenciaFIMAMapeo Mapeador = new TenenciaFIMAMapeo(xmlDocumentResponse);
                Mapeador.EvaluarRespuesta(response);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Fin Mapeo de respuesta del Servicio."));

                // When mapping is not successful, the mapped response is replaced, and only its
                // result block is carried over next to the refresh-screen event.
                if (!Mapeador.Exitoso)
                {
                    response = new TenenciaFIMAResponse(new Evento(TipoEventoEnum.RefrescarPantalla), response.QUATEVOResultadoOperacion);
                }
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(TenenciaFIMANegocio).Name}", TipoLog.Mensaje), Serilog.Events.LogEventLevel.Error, ex);
                // Logged at Error level with the exception attached, then rethrown as a new
                // Exception with the same message and the original as inner exception.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Also runs on the error path, but there the response is not returned. On success
                // it ties the returned result block to the logged message id.
                response.QUATEVOResultadoOperacion.MessageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Informacion));
            }
            return response;
        }

    }
}
