/*
 * Calls the bus service for a client's fund operations and returns them as a
 * ListarOperacionesResponse. ObtenerTenenciaFIMA fills the configured request template with the
 * header and four request fields, then sends it through the inherited Ejecutar. It hands the reply
 * to OperacionesFIMAMapeo, which fills the same response object in place. If the mapping reports
 * no success, the response is rebuilt as a Servicio event that keeps the service's result block.
 * Logging is skipped throughout when DataLogInterno is null.
 */
namespace Fenberel.Wrapper.Negocio.BUS.OperacionesFIMA
{
    using Fenberel.Core.Domain;
    using Fenberel.Core.Domain.Logueo;
    using Fenberel.Core.Helpers;
    using Fenberel.Wrapper.Entidades;
    using Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA;
    using Fenberel.Core.Services;
    using Serilog.Events;
    using System;
    using System.Security;
    using System.Xml;

    /// <summary>
    /// Clase para el Negocio de "ListarOperacionesRequest".
    /// </summary>
    public class OperacionesFIMANegocio : BUSBaseRepository
    {
        /// <summary>
        /// Assigned only by the two-argument constructor; without it ObtenerTenenciaFIMA logs
        /// nothing.
        /// </summary>
        private DataLogInterno DataLogInterno;

        /// <summary>
        /// Obtiene las configuraciones del Ambiente donde se ejecuta la aplicación.
        /// </summary>
        /// <param name="configuracion">Configuración del Ambiente donde se ejecuta la aplicación.</param>
        public OperacionesFIMANegocio(ConfiguracionAmbiente configuracion) => Ambiente = configuracion;

        /// <summary>
        /// Obtiene las configuraciones del Ambiente donde se ejecuta la aplicación.
        /// </summary>
        /// <param name="configuracion">Configuración del Ambiente donde se ejecuta la aplicación.</param>
        public OperacionesFIMANegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            // Ambiente is set first because the log object is tagged with its URL; this overload
            // needs a non-null _DataLogInterno.
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            DataLogInterno.Servicio = Ambiente.URL;
        }

        /// <summary>
        /// Método para mapear y evaluar la respuesta del WS ListarOperacionesRequest.
        /// </summary>
        /// <param name="header">Header para el Wsdl.</param>
        /// <param name="request">Request del WS.</param>
        /// <returns>XML con el response parseado.</returns>
        public ListarOperacionesResponse ObtenerTenenciaFIMA(EncabezadoBusRequest header, ListarOperacionesRequest request)
        {
            
            var listarOperacionesResponse = new ListarOperacionesResponse();
            var xmlDocument = new XmlDocument();
            var url = Ambiente.URL;
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.LogNegocioNegocio));
           
            try
            {
                
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));
                var xmlRequest = Ambiente.Datosdeconfiguracion;
                xmlRequest = xmlRequest.Replace("{0}", Misc.Serializar(header, "http://ws.bus.example/webservices/globales/encabezado/2_0_0", "_01"));
                // Markers {1} to {4} take IdCliente, IdFondo, FechaDesde and FechaHasta in that
                // order, each XML-escaped; a null field removes its marker.
                xmlRequest = xmlRequest.Replace("{1}", SecurityElement.Escape(request.IdCliente));
                xmlRequest = xmlRequest.Replace("{2}", SecurityElement.Escape(request.IdFondo));
                xmlRequest = xmlRequest.Replace("{3}", SecurityElement.Escape(request.FechaDesde));
                xmlRequest = xmlRequest.Replace("{4}", SecurityElement.Escape(request.FechaHasta));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xmlRequest, TipoLog.RequestNegocio));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                xmlDocument = Ejecutar(xmlRequest);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xmlDocument.InnerXml, TipoLog.ResponseNegocio));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Mapeo de respuesta del Servicio."));
                var mapeo = new OperacionesFIMAMapeo(xmlDocument);
                // EvaluarRespuesta must run before Exitoso is read, since Exitoso starts false. It
                // writes the result block into listarOperacionesResponse, and the operations only
                // when the severity is OK.
                mapeo.EvaluarRespuesta(listarOperacionesResponse);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Mapeo de respuesta del Servicio."));
                // Exitoso stays true even when no operations came back; that case returns this
                // response with Errors set by the mapper, not a rebuilt one.
                if (!mapeo.Exitoso)
                {
                    // The new response carries the Servicio event plus the severity, code and
                    // description the mapper read, so callers still see the service's own result.
                    listarOperacionesResponse = new ListarOperacionesResponse(new Evento(Entidades.Enums.TipoEventoEnum.Servicio), listarOperacionesResponse.QUATEVOResultadoOperacion);
                }
                
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(OperacionesFIMANegocio).Name}", TipoLog.ExceptionNegocio), LogEventLevel.Error, ex);
                // Rethrown as a plain Exception with the original kept as inner exception.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // The finally block runs after the rebuild above, so the MessageId also reaches
                // the replacement response.
                if (DataLogInterno != null) listarOperacionesResponse.QUATEVOResultadoOperacion.MessageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.",TipoLog.LogNegocioNegocio));
            }

            return listarOperacionesResponse;
        }
    }
}
