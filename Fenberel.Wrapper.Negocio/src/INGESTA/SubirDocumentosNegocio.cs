/*
 * Puts ingest documents as messages on a queue through IngestaQueueRepository, and records a
 * mcs_contingenciamq entry in CRM when a solicitation document cannot be queued. The single
 * _documentoIngesta is changed in place. InsertarDocumentacionSolicitudEnIngesta extracts base64
 * PDFs from the XML responses. For each PDF, InsertarDocumentoSolicitudEnCola overwrites the type,
 * content and file name and clears the message; InsertarDocumentoEnIngesta then rebuilds the
 * message and queues it. Every method reads _documentoIngesta, which the two-argument constructor
 * leaves null, so those methods need the three-argument constructor.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services.Queue;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Ingesta;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.CRM;
using Newtonsoft.Json;
using System;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.INGESTA
{
    public class SubirDocumentosNegocio
    {
        private DataLogInterno _dataLogInterno;
        /// <summary>
        /// The same instance is reused for every document sent. After a batch it holds the state of
        /// the last document handled.
        /// </summary>
        private DocumentoIngesta _documentoIngesta;
        private ConfiguracionAmbiente _configuracionAmbiente;
        /// <summary>
        /// Stays null until CrearContingenciaMq creates a new instance on each failure.
        /// </summary>
        private EntidadContingenciaMq<object, object> _contingenciaMqServices;

        public SubirDocumentosNegocio(DataLogInterno dataLogInterno, ConfiguracionAmbiente configuracionAmbiente)
        {
            _dataLogInterno = dataLogInterno;
            _configuracionAmbiente = configuracionAmbiente;
        }

        public SubirDocumentosNegocio(DataLogInterno dataLogInterno, DocumentoIngesta documentoIngesta, ConfiguracionAmbiente configuracionAmbiente)
        {
            _dataLogInterno = dataLogInterno;
            _documentoIngesta = documentoIngesta;
            _configuracionAmbiente = configuracionAmbiente;
        }

        public void InsertarDocumentoEnIngesta()
        {
            try
            {
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Inicio insertar mensaje en cola MQ Ingesta"), Serilog.Events.LogEventLevel.Information, null);
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("DocumentoIngesta: " + JsonConvert.SerializeObject(_documentoIngesta), TipoLog.Request), Serilog.Events.LogEventLevel.Information, null);

                // A message already set by the caller is sent as it is. Only an empty one is built
                // from the environment's configuration data.
                if (string.IsNullOrEmpty(_documentoIngesta.MensajeParaInsertar))
                {
                    _documentoIngesta.ObtenerMensajeParaInsertar(_configuracionAmbiente.Datosdeconfiguracion);
                }

                //Insertar el mensaje en la cola MQ Ingesta
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Mensaje: " + _documentoIngesta.MensajeParaInsertar), Serilog.Events.LogEventLevel.Information, null);
                // Only the queue name setting is passed to IngestaQueueRepository; the manager,
                // channel and connection settings are only logged in this method.
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("IngestaQueueName: " + Configuracion.Obtener<string>("IngestaQueueName", "VC.QUE010.CD2ID")), Serilog.Events.LogEventLevel.Information, null);
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("QueueManagerName: " + Configuracion.Obtener<string>("QueueManagerName", "CSQD")), Serilog.Events.LogEventLevel.Information, null);
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("ChannelName: " + Configuracion.Obtener<string>("ChannelName", "APPXXXXXM.SVRCONN")), Serilog.Events.LogEventLevel.Information, null);
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("ConnectionName: " + Configuracion.Obtener<string>("ConnectionName", "mqhost.example(3061)")), Serilog.Events.LogEventLevel.Information, null);
                IngestaQueueRepository ingestaQueueRepository = new IngestaQueueRepository(Configuracion.Obtener<string>("IngestaQueueName", "VC.QUE010.CD2ID"));
                ingestaQueueRepository.Colocar(_documentoIngesta.MensajeParaInsertar);

                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Fin insertar mensaje en cola MQ Ingesta"), Serilog.Events.LogEventLevel.Information, null);
            }
            catch (Exception ex)
            {
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Ocurrió una excepción insertando mensaje en Cola MQ Ingesta"), Serilog.Events.LogEventLevel.Error, null);
                // Rethrowing lets InsertarDocumentoSolicitudEnCola turn the failure into a
                // contingency record, while a direct caller receives the exception.
                throw ex;
            }
        }

        public void InsertarDocumentacionSolicitudEnIngesta(XmlDocument pdfContrato, XmlDocument pdfTerminosYCondiciones, XmlDocument pdfSmsToken, string base64Fus)
        {
            _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Inicio insertar documentacion solicitud en ingesta"), Serilog.Events.LogEventLevel.Information, null);

            // All three responses are read with the same "_0:Contenido" tag before anything is
            // queued. If an extraction throws, nothing has been sent yet and the exception leaves
            // this method.
            var base64Contrato = ObtenerBase64(pdfContrato, TipoDocumental.Contrato.ToString(), "_0:Contenido");
            var base64TerminosYCondiciones = ObtenerBase64(pdfTerminosYCondiciones, TipoDocumental.TERMINOS_CONDICIONES.ToString(), "_0:Contenido");
            var base64Sms = ObtenerBase64(pdfSmsToken, TipoDocumental.RESPALDO_SMS.ToString(), "_0:Contenido");

            // Documents are sent as contract, terms and conditions, SMS backup, then the optional
            // Fus. Each call handles its own failure, so one failed document does not stop the
            // next.
            InsertarDocumentoSolicitudEnCola(base64Contrato, TipoDocumental.Contrato);
            InsertarDocumentoSolicitudEnCola(base64TerminosYCondiciones, TipoDocumental.TERMINOS_CONDICIONES);
            InsertarDocumentoSolicitudEnCola(base64Sms, TipoDocumental.RESPALDO_SMS);

            // Fus is sent only when a non-empty base64 string is given.
            if (!string.IsNullOrEmpty(base64Fus))
            {
                InsertarDocumentoSolicitudEnCola(base64Fus, TipoDocumental.Fus);
            }

            _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Fin insertar documentacion solicitud en ingesta"), Serilog.Events.LogEventLevel.Information, null);
        }

        private void InsertarDocumentoSolicitudEnCola(string documento, TipoDocumental tipoDocumental)
        {
            try
            {
                // The enum is stored as its integer value.
                _documentoIngesta.TipoDocumental = Convert.ToInt32(tipoDocumental);
                _documentoIngesta.Contenido = documento;
                _documentoIngesta.NombreArchivo = _documentoIngesta.ObtenerNombreArchivo(tipoDocumental, TipoArchivo.pdf);
                // Clearing the message makes InsertarDocumentoEnIngesta rebuild it from the new
                // content. Without this, the previous document's message would be queued again.
                _documentoIngesta.MensajeParaInsertar = string.Empty;

                InsertarDocumentoEnIngesta();
            }
            catch (Exception ex)
            {
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Ocurrió un error insertnando documento de solicitud en cola"), Serilog.Events.LogEventLevel.Error, null);
                // The failure is logged and recorded in CRM with the current document and the
                // exception, and it is not rethrown.
                CrearContingenciaMq(ex);
            }
        }

        public string ObtenerBase64(XmlDocument documento, string tipoDocumento, string nombreTag)
        {
            _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Obteniendo base 64 desde el xml de " + tipoDocumento), Serilog.Events.LogEventLevel.Information, null);
            // tipoDocumento only labels the log line; the result depends only on the document and
            // the tag.
            return _documentoIngesta.ObtenerBase64DesdeRespuesta(documento, nombreTag);
        }

        private void CrearContingenciaMq(Exception excepcion)
        {
            _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Inicio crear contingencia MQ"), Serilog.Events.LogEventLevel.Information, null);
            try
            {
                // A new repository instance is created for each contingency. If creating the
                // record fails, the error is only logged and nothing is thrown.
                _contingenciaMqServices = new EntidadContingenciaMq<object, object>();
                Guid idContingenciaMq = _contingenciaMqServices.CrearContingenciaMq(_documentoIngesta, excepcion);
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Fin crear contingencia MQ. Guid: " + idContingenciaMq), Serilog.Events.LogEventLevel.Information, null);
            }
            catch (Exception ex)
            {
                _dataLogInterno.SetDataLog(_dataLogInterno.objLogueo.Get("Ocurrió un error al crear contingencia MQ. Excepción: " + ex.ToString()), Serilog.Events.LogEventLevel.Error, null);
            }
        }
    }
}
