/*
 * Fills the configured request text with the serialized header and XML-escaped SMS-token fields,
 * sends it through the inherited Ejecutar, and returns the raw XmlDocument response. Every log
 * call uses DataLogInterno with ?., so the single-argument constructor gives the same behaviour
 * without logging. A private helper turns the token metadata and the response content into a
 * DocumentoIngesta held in the documentoIngesta field.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.DocumentosSolicitud;
using Fenberel.Wrapper.Entidades.Ingesta;
using Fenberel.Wrapper.Entidades.Log;
using System;
using System.Collections.Generic;
using System.Security;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.DocumentosSolicitud
{
    public class GenerarPDFSMSTokenNegocio : BUSBaseRepository
    {
        DataLogInterno DataLogInterno;
        /// <summary>
        /// Replaced by a new DocumentoIngesta on each SubirArchivoAIngesta call.
        /// </summary>
        DocumentoIngesta documentoIngesta;

        /// <summary>
        /// DataLogInterno is not set here, and the generation method then skips its
        /// logging.
        /// </summary>
        public GenerarPDFSMSTokenNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }
        /// <summary>
        /// _DataLogInterno must be non-null, or setting Servicio throws NullReferenceException.
        /// </summary>
        public GenerarPDFSMSTokenNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            DataLogInterno.Servicio = Ambiente.URL;
        }

        /// <summary>
        /// Returns Ejecutar's document unchanged. A response flagged by VerificarRespuestaBUS is
        /// only logged again at Error level and is not turned into an exception.
        /// </summary>
        public XmlDocument GenerarPDFSMSTokenPorSolicitud(EncabezadoBusRequest header, List<ConfiguracionAmbiente> configuracionAmbiente, PdfSmsToken pdfSmsToken)
        {

            XmlDocument xml = new XmlDocument();

            string Request = Ambiente.URL;
            // This call is logged outside the try block, so an exception here is not wrapped by
            // the catch.
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(Request, TipoLog.Servicio));
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));

                var Datosdeconfiguracion = Ambiente.Datosdeconfiguracion;
                // Placeholders are filled in order from {0} to {8}. Placeholders {2} and {7} both
                // receive IdSolicitud, so that value appears twice in the request. A null field
                // makes Escape return null, and Replace then removes that placeholder entirely.
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{0}", Misc.Serializar(header));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{1}", SecurityElement.Escape(pdfSmsToken.Dni));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{2}", SecurityElement.Escape(pdfSmsToken.IdSolicitud));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{3}", SecurityElement.Escape(pdfSmsToken.Contrato));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{4}", SecurityElement.Escape(pdfSmsToken.SmsToken));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{5}", SecurityElement.Escape(pdfSmsToken.FechaHora));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{6}", SecurityElement.Escape(pdfSmsToken.Celular));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{7}", SecurityElement.Escape(pdfSmsToken.IdSolicitud));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{8}", SecurityElement.Escape(pdfSmsToken.IdHost));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(Datosdeconfiguracion, TipoLog.Request));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));

                // The service's document replaces the empty one created at the start.
                xml = Ejecutar(Datosdeconfiguracion);

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xml.InnerXml, TipoLog.Response));

                if (Funciones.VerificarRespuestaBUS(xml))
                    DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xml.InnerXml, TipoLog.Response), Serilog.Events.LogEventLevel.Error);
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(string.Format("Error en {0}", typeof(GenerarPDFSMSTokenNegocio).Name), TipoLog.Excepcion), Serilog.Events.LogEventLevel.Error, ex);
                // Wraps the failure in a plain Exception with the same message and keeps the
                // original as InnerException.
                throw new Exception(ex.Message, ex);
            }
            return xml;

        }

        /// <summary>
        /// Builds a new DocumentoIngesta from the token metadata. IdMensaje strips dots from the
        /// Dni but does not trim it, so " 12.345.678" becomes " 12345678" with the leading space
        /// kept. A null Dni throws at the Replace call.
        /// </summary>
        void SubirArchivoAIngesta(InformacionParaArchivoIngesta informacionParaArchivoIngesta)
        {
            documentoIngesta = new DocumentoIngesta();
            documentoIngesta.IdMensaje = informacionParaArchivoIngesta.metadataParaArchivo.Dni.Replace(".", "");
            documentoIngesta.IdHost = informacionParaArchivoIngesta.metadataParaArchivo.IdHost;
            documentoIngesta.NumeroDocumentoCliente = informacionParaArchivoIngesta.metadataParaArchivo.Dni;
            documentoIngesta.IdOperacion = informacionParaArchivoIngesta.metadataParaArchivo.IdSolicitud;
            documentoIngesta.Legajo = informacionParaArchivoIngesta.legajo;
            // This code is set independently of TipoDocumental.SOLICITUD, which is used for the
            // file name below.
            documentoIngesta.TipoDocumental = 1382;
            documentoIngesta.NombreCliente = informacionParaArchivoIngesta.metadataParaArchivo.Nombre;
            documentoIngesta.TipoDocumentoCliente = "DNI";
            // ObtenerBase64DesdeRespuesta extracts Contenido from the response xml, located by the
            // prefixed node name "_0:Contenido".
            documentoIngesta.Contenido = documentoIngesta.ObtenerBase64DesdeRespuesta(informacionParaArchivoIngesta.xml, "_0:Contenido");
            documentoIngesta.NombreArchivo = documentoIngesta.ObtenerNombreArchivo(TipoDocumental.SOLICITUD, TipoArchivo.pdf);
        }

        /// <summary>
        /// Carries the response xml, the legajo, and the token data whose fields fill the document
        /// metadata.
        /// </summary>
        internal class InformacionParaArchivoIngesta
        {
            public XmlDocument xml { get; set; }
            public string legajo { get; set; }
            public ConfiguracionAmbiente configuracionAmbiente { get; set; }
            public PdfSmsToken metadataParaArchivo { get; set; }
        }
    }
}
