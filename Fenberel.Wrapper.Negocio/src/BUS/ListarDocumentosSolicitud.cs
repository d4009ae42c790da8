namespace Fenberel.Wrapper.Negocio.BUS
{
    using Fenberel.Core.Domain;
    using Fenberel.Core.Domain.Logueo;
    using Fenberel.Core.Helpers;
    using Fenberel.Wrapper.Entidades;
    using Fenberel.Core.Services;
    using Fenberel.Wrapper.Entidades.Log;
    using Serilog.Events;
    using System;
    using System.Security;
    using System.Xml;

    /// <summary>
    /// Clase paraListar los documentos que adjuntó un cliente para solicitar un producto.
    /// </summary>
    public class ListarDocumentosSolicitud : BUSBaseRepository
    {
        /// <summary>
        /// Set only by the two-argument constructor; with the one-argument constructor it stays
        /// null and ListarDocumentosSolicitudPorOrderId runs without writing log entries.
        /// </summary>
        private DataLogInterno DataLogInterno;

        /// <summary>
        /// Obtiene las configuraciones del Ambiente donde se ejecuta la aplicación.
        /// </summary>
        /// <param name="configuracion">Configuración del Ambiente donde se ejecuta la aplicación.</param>
        public ListarDocumentosSolicitud(ConfiguracionAmbiente configuracion) => Ambiente = configuracion;

        /// <summary>
        /// Obtiene las configuraciones del Ambiente donde se ejecuta la aplicación.
        /// </summary>
        /// <param name="configuracion">Configuración del Ambiente donde se ejecuta la aplicación.</param>
        public ListarDocumentosSolicitud(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            // Tags every log entry written through this logger with the service URL, so Ambiente
            // must be assigned first.
            DataLogInterno.Servicio = Ambiente.URL;
        }

        /// <summary>
        /// Método para Listar los documentos que adjuntó un cliente para solicitar un producto.
        /// </summary>
        /// <param name="header">Información para invocar el WS.</param>
        /// <param name="OrderId">Identificador con el que se identifica la solicitud que adjuntó uno o más documentos.</param>
        /// <returns>XML con el response.</returns>
        public XmlDocument ListarDocumentosSolicitudPorOrderId(EncabezadoBusRequest header, string OrderId)
        {
            var xmlDocument = new XmlDocument();
            var url = Ambiente.URL;
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.LogNegocioNegocio));
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));
                var xmlRequest = Ambiente.Datosdeconfiguracion;
                // The request is a template from configuration: {0} takes the serialized header,
                // {1} the order id. Replace is plain text, so each placeholder has to appear
                // literally in the template.
                xmlRequest = xmlRequest.Replace("{0}", Misc.Serializar(header, "http://ws.bus.example/webservices/globales/encabezado/2_0_0", "_01"));
                // Escapes XML special characters so an order id holding "<" or "&" cannot break
                // the request body.
                xmlRequest = xmlRequest.Replace("{1}", SecurityElement.Escape(OrderId));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xmlRequest, TipoLog.RequestNegocio));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                xmlDocument = Ejecutar(xmlRequest);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xmlDocument.InnerXml, TipoLog.ResponseNegocio));
                // A true result marks a failed bus reply. That reply is only logged again at Error
                // level, and the document is still returned to the caller unchanged.
                if (Funciones.VerificarRespuestaBUS(xmlDocument))
                {
                    DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xmlDocument.InnerXml, TipoLog.ResponseNegocio), LogEventLevel.Error);
                }
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ListarDocumentosSolicitud).Name}", TipoLog.ExceptionNegocio), LogEventLevel.Error, ex);
                // Wraps and rethrows with the same message, so callers still get the failure after
                // it has been logged.
                throw new Exception(ex.Message, ex);
            }

            return xmlDocument;
        }
    }
}
