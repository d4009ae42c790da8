/*
 * Builds a terms-and-conditions PDF request and returns the raw XmlDocument response. The
 * configured request text is filled with the serialized header and XML-escaped fields, then sent
 * through the inherited Ejecutar. Here the logging calls use DataLogInterno directly rather than
 * through ?., so the generation method needs an instance created with the two-argument
 * constructor. A private helper copies the metadata and the response content into a new
 * DocumentoIngesta stored in the documentoIngesta field.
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
    public class GenerarPDFTyCNegocio : BUSBaseRepository
    {

        DataLogInterno DataLogInterno;
        /// <summary>
        /// Each SubirArchivoAIngesta call overwrites this with a fresh DocumentoIngesta.
        /// </summary>
        DocumentoIngesta documentoIngesta;

        public GenerarPDFTyCNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }
        /// <summary>
        /// _DataLogInterno must not be null, because its Servicio property is set straight away
        /// from the environment URL.
        /// </summary>
        public GenerarPDFTyCNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            DataLogInterno.Servicio = Ambiente.URL;
        }

        /// <summary>
        /// Precondition: DataLogInterno must be set, since every log call below dereferences it.
        /// The document comes back unchanged even when VerificarRespuestaBUS flags it; that case
        /// only adds an Error-level log entry.
        /// </summary>
        public XmlDocument GenerarPDFTyCPorSolicitud(EncabezadoBusRequest header, List<ConfiguracionAmbiente> configuracionAmbiente, PdfTerminosYCondiciones pdfTerminosYCondiciones)
        {

            XmlDocument xml = new XmlDocument();

            string Request = Ambiente.URL;
            // This call runs before the try block, so a failure here, including a missing
            // DataLogInterno, propagates without the wrapping applied in the catch.
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(Request, TipoLog.Servicio));
            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));

                var Datosdeconfiguracion = Ambiente.Datosdeconfiguracion;
                // Placeholders are replaced in order from {0} to {18}. "{1}" never matches inside
                // "{10}" through "{18}", because "{1}" needs its brace directly after the digit.
                // Each field is escaped with SecurityElement.Escape, so & and < arrive as
                // entities. A null field makes Escape return null, and Replace then removes that
                // placeholder.
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{0}", Misc.Serializar(header));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{1}", SecurityElement.Escape(pdfTerminosYCondiciones.Nombre));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{2}", SecurityElement.Escape(pdfTerminosYCondiciones.NumeroSolicitud));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{3}", SecurityElement.Escape(pdfTerminosYCondiciones.Dni));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{4}", SecurityElement.Escape(pdfTerminosYCondiciones.Producto));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{5}", SecurityElement.Escape(pdfTerminosYCondiciones.NumeroTelefono));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{6}", SecurityElement.Escape(pdfTerminosYCondiciones.Mail));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{7}", SecurityElement.Escape(pdfTerminosYCondiciones.Sucursal));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{8}", SecurityElement.Escape(pdfTerminosYCondiciones.FechaHora));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{9}", SecurityElement.Escape(pdfTerminosYCondiciones.Monto));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{10}", SecurityElement.Escape(pdfTerminosYCondiciones.TEA));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{11}", SecurityElement.Escape(pdfTerminosYCondiciones.TNA));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{12}", SecurityElement.Escape(pdfTerminosYCondiciones.SistemaAmortizacion));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{13}", SecurityElement.Escape(pdfTerminosYCondiciones.Tasa));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{14}", SecurityElement.Escape(pdfTerminosYCondiciones.Cuotas));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{15}", SecurityElement.Escape(pdfTerminosYCondiciones.CFTEA));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{16}", SecurityElement.Escape(pdfTerminosYCondiciones.CFTEAIVA));
                // Placeholder {17} takes IdSolicitud while {2} takes NumeroSolicitud, so both
                // identifiers reach the request.
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{17}", SecurityElement.Escape(pdfTerminosYCondiciones.IdSolicitud));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{18}", SecurityElement.Escape(pdfTerminosYCondiciones.IdHost));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(Datosdeconfiguracion, TipoLog.Request));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                // Ejecutar's result replaces the empty document created before the try block.
                xml = Ejecutar(Datosdeconfiguracion);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(xml.InnerXml, TipoLog.Response));

                // A true result logs the same response again at Error level and nothing more, so
                // the method still returns the document.
                if (Funciones.VerificarRespuestaBUS(xml))
                    DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(xml.InnerXml, TipoLog.Response), Serilog.Events.LogEventLevel.Error);
            }
            catch (Exception ex)
            {
                // The catch also logs through DataLogInterno directly. If that logging throws, its
                // exception leaves the method instead of the wrapped one.
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(string.Format("Error en {0}", typeof(GenerarPDFTyCNegocio).Name), TipoLog.Excepcion), Serilog.Events.LogEventLevel.Error, ex);
                // The rethrow keeps the original message and passes the original exception as
                // InnerException.
                throw new Exception(ex.Message, ex);
            }
            return xml;

        }

        /// <summary>
        /// Fills a new DocumentoIngesta from the terms-and-conditions data. IdMensaje is the Dni
        /// with dots removed and then trimmed, so " 12.345.678 " becomes "12345678".
        /// NumeroDocumentoCliente keeps the untouched Dni, and IdOperacion takes NumeroSolicitud
        /// rather than IdSolicitud. A null Dni throws at Replace.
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
            documentoIngesta.TipoDocumentoCliente = "DNI";
            // This code and the TERMINOS_Y_CONDICIONES value used for the file name are set
            // independently and must be changed together.
            documentoIngesta.TipoDocumental = 1034;
            // ObtenerBase64DesdeRespuesta extracts Contenido from the response xml, addressed by
            // the prefixed name "_0:Contenido".
            documentoIngesta.Contenido = documentoIngesta.ObtenerBase64DesdeRespuesta(informacionParaArchivoIngesta.xml, "_0:Contenido");
            documentoIngesta.NombreArchivo = documentoIngesta.ObtenerNombreArchivo(TipoDocumental.TERMINOS_Y_CONDICIONES, TipoArchivo.pdf);
        }

        /// <summary>
        /// Groups the response xml, the legajo, and the source data that SubirArchivoAIngesta
        /// reads.
        /// </summary>
        internal class InformacionParaArchivoIngesta
        {
            public XmlDocument xml { get; set; }
            public string legajo { get; set; }
            public ConfiguracionAmbiente configuracionAmbiente { get; set; }
            public PdfTerminosYCondiciones metadataParaArchivo { get; set; }
        }
    }
}
