/*
 * Builds a request for a PDF contract service and returns the service's raw XmlDocument response.
 * The configured request text has numbered placeholders, which are filled with the serialized
 * header and XML-escaped contract fields. The filled text is then sent through the inherited
 * Ejecutar. Each log call goes through DataLogInterno with ?., so an instance built without a log
 * object runs the same steps but writes nothing. A private helper copies the contract metadata and
 * the response content into a new DocumentoIngesta kept in the documentoIngesta field.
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
    public class GenerarPDFContratoNegocio : BUSBaseRepository
    {
        DataLogInterno DataLogInterno;
        /// <summary>
        /// SubirArchivoAIngesta replaces this with a new DocumentoIngesta on each call, so it holds
        /// only the latest document built.
        /// </summary>
        DocumentoIngesta documentoIngesta;

        /// <summary>
        /// With this constructor DataLogInterno stays null, and the methods skip logging.
        /// </summary>
        public GenerarPDFContratoNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }
        /// <summary>
        /// _DataLogInterno must be non-null, or the Servicio assignment throws
        /// NullReferenceException. Servicio is set to the same URL that the generation method logs
        /// as its first entry.
        /// </summary>
        public GenerarPDFContratoNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            DataLogInterno.Servicio = Ambiente.URL;
        }

        /// <summary>
        /// The response is returned as Ejecutar gave it, even when VerificarRespuestaBUS flags it.
        /// The flag only adds an Error-level log entry, so the caller receives the document
        /// unchanged and must act on its content. The configuracionAmbiente list is not read here.
        /// </summary>
        public XmlDocument GenerarPDFContratoPorSolicitud(EncabezadoBusRequest header, List<ConfiguracionAmbiente> configuracionAmbiente, PdfContrato pdfContrato)
        {

            XmlDocument xml = new XmlDocument();

            string Request = Ambiente.URL;
            // This call is logged before the try block, so an exception here escapes without the
            // wrapping done in the catch.
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(Request, TipoLog.Servicio));
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));

                var Datosdeconfiguracion = Ambiente.Datosdeconfiguracion;
                // Placeholders are replaced in order from {0} to {18}. "{1}" cannot match inside
                // "{10}", because its closing brace must follow the 1 directly, so the two-digit
                // markers survive the earlier passes intact. Every contract field goes through
                // SecurityElement.Escape, so characters such as < and & become entities. When a
                // field is null, Escape returns null, and Replace with a null value removes the
                // placeholder, leaving nothing in that spot.
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{0}", Misc.Serializar(header));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{1}", SecurityElement.Escape(pdfContrato.NumeroSolicitud));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{2}", SecurityElement.Escape(pdfContrato.Producto));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{3}", SecurityElement.Escape(pdfContrato.Sucursal));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{4}", SecurityElement.Escape(pdfContrato.Tipo));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{5}", SecurityElement.Escape(pdfContrato.Legajo));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{6}", SecurityElement.Escape(pdfContrato.Monto));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{7}", SecurityElement.Escape(pdfContrato.TEA));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{8}", SecurityElement.Escape(pdfContrato.TNA));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{9}", SecurityElement.Escape(pdfContrato.SistemaAmortizacion));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{10}", SecurityElement.Escape(pdfContrato.Tasa));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{11}", SecurityElement.Escape(pdfContrato.Cuotas));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{12}", SecurityElement.Escape(pdfContrato.CFTEA));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{13}", SecurityElement.Escape(pdfContrato.CFTEAIVA));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{14}", SecurityElement.Escape(pdfContrato.Firma));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{15}", SecurityElement.Escape(pdfContrato.Dni));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{16}", SecurityElement.Escape(pdfContrato.Aclaracion));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{17}", SecurityElement.Escape(pdfContrato.FechaHora));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{18}", SecurityElement.Escape(pdfContrato.IdHost));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(Datosdeconfiguracion, TipoLog.Request));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));

                // Ejecutar's result replaces the empty document created at the start. That empty
                // document is returned only if nothing throws before this assignment, which cannot
                // happen, since every failure rethrows.
                xml = Ejecutar(Datosdeconfiguracion);

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xml.InnerXml, TipoLog.Response));

                // When the check returns true, the same response is logged a second time at Error
                // level. No exception is raised, and the method still returns the document.
                if (Funciones.VerificarRespuestaBUS(xml))
                    DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xml.InnerXml, TipoLog.Response), Serilog.Events.LogEventLevel.Error);
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(string.Format("Error en {0}", typeof(GenerarPDFContratoNegocio).Name), TipoLog.Excepcion), Serilog.Events.LogEventLevel.Error, ex);
                // Rethrows as a plain Exception with the same message and the original as
                // InnerException. Callers that need the original type must unwrap it.
                throw new Exception(ex.Message, ex);
            }
            return xml;

        }

        /// <summary>
        /// Fills a new DocumentoIngesta from the contract metadata and the response. IdMensaje is
        /// the Dni with dots removed and then trimmed, so " 12.345.678 " becomes "12345678", while
        /// NumeroDocumentoCliente keeps the Dni exactly as given. A null Dni throws at the Replace
        /// call.
        /// </summary>
        void SubirArchivoAIngesta(InformacionParaArchivoIngesta informacionParaArchivoIngesta)
        {
            documentoIngesta = new DocumentoIngesta();
            documentoIngesta.IdMensaje = informacionParaArchivoIngesta.metadataParaArchivo.Dni.Replace(".", "").Trim();
            documentoIngesta.IdHost = informacionParaArchivoIngesta.metadataParaArchivo.IdHost;
            documentoIngesta.NombreCliente = informacionParaArchivoIngesta.metadataParaArchivo.Nombre;
            documentoIngesta.NumeroDocumentoCliente = informacionParaArchivoIngesta.metadataParaArchivo.Dni;
            documentoIngesta.Sucursal = informacionParaArchivoIngesta.metadataParaArchivo.Sucursal;
            documentoIngesta.IdOperacion = informacionParaArchivoIngesta.metadataParaArchivo.NumeroSolicitud;
            documentoIngesta.Legajo = informacionParaArchivoIngesta.legajo;
            // The numeric code is set separately from the TipoDocumental value passed to
            // ObtenerNombreArchivo below. Changing one does not change the other.
            documentoIngesta.TipoDocumental = 1413;
            documentoIngesta.TipoDocumentoCliente = "DNI";
            // ObtenerBase64DesdeRespuesta extracts Contenido from the response document, addressed
            // by the prefixed node name "_0:Contenido".
            documentoIngesta.Contenido = documentoIngesta.ObtenerBase64DesdeRespuesta(informacionParaArchivoIngesta.xml, "_0:Contenido");
            documentoIngesta.NombreArchivo = documentoIngesta.ObtenerNombreArchivo(TipoDocumental.RESOLUCION_SOLICITUD, TipoArchivo.pdf);
        }

        /// <summary>
        /// Bundles what SubirArchivoAIngesta reads: the response xml, the legajo, and the contract
        /// whose fields become document metadata.
        /// </summary>
        internal class InformacionParaArchivoIngesta
        {
            public XmlDocument xml { get; set; }
            public string legajo { get; set; }
            public ConfiguracionAmbiente configuracionAmbiente { get; set; }
            public PdfContrato metadataParaArchivo { get; set; }
        }
    }
}
