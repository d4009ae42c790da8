/*
 * Answers a GET with the list of documents attached to a request identified by OrderId. The header
 * is preloaded with the OrderId, and ListarDocumentosSolicitud is built from the
 * ListarDocumentosSolicitud configuration entry and called with that header and the OrderId. The
 * XmlDocument it returns comes back as a JObject. Errors are logged and answered with a Message
 * object, and Fin is logged in every case.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.API.Configuraciones.Utils;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.BUS;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Web.Http;
using System.Xml;

namespace Fenberel.Wrapper.API.Controllers.BUS.DocumentosSolicitud
{
    /// <summary>
    /// Controller para obtener lista de documentos de la solicitud 
    /// </summary>
    public class ListarDocumentosSolicitudController : ControllerGenerica
    {
        private Logueo _logueo;

        private string ServiceName = "ListarDocumentosSolicitud";

        /// <summary>
        /// constructor
        /// </summary>
        public ListarDocumentosSolicitudController()
        {
            this._loggerServices.objLogueo.setOrigen(OrigenExterno.PROCESOS);

            this._logueo = (Logueo)this._loggerServices.objLogueo;
        }

        /// <summary>
        /// Metodo para Listar los documentos de una solicitud dada
        /// </summary>
        [HttpGet]
        [Route("api/ListarDocumentosSolicitudPorOrderId")]
        public dynamic ListarDocumentosSolicitudPorOrderId(string OrderId)
        {
            this._loggerServices.SetDataLog(this._logueo.Get("Inicio " + this.ServiceName), TipoErrorLog.INFO);

            try
            {
                // Unlike the PDF controllers, the header is keyed by the OrderId rather than by a
                // person id, and the logger IdHost is not set here.
                this.PrecargarHeader(OrderId, false);

                ListarDocumentosSolicitud ldsn = new ListarDocumentosSolicitud(this.ConfiguracionAmbiente.Find(delegate (ConfiguracionAmbiente a) { return a.Nombre == ServiceName; }), this._loggerServices);

                // The OrderId is passed twice: once inside the preloaded header and once as an
                // explicit argument.
                XmlDocument xml = ldsn.ListarDocumentosSolicitudPorOrderId(this._header, OrderId);

                string xmlToJsonCuit = JsonConvert.SerializeObject(xml);

                // If the document list serializes to something other than a JSON object, for
                // example null, the parse throws and the catch below answers instead.
                return JObject.Parse(xmlToJsonCuit);
            }
            catch (Exception ex)
            {
                this._loggerServices.SetDataLog(this._logueo.Get("Error en " + this.ServiceName + ". Excepción: " + ex, TipoLog.Error), TipoErrorLog.ERROR);
                // The reply is {"Message":"Error en ListarDocumentosSolicitud"}, with the
                // exception written only to the log.
                return JObject.Parse(JsonConvert.SerializeObject(new { Message = "Error en " + ServiceName }));
            }
            finally
            {
                this._loggerServices.SetDataLog(this._logueo.Get("Fin " + this.ServiceName), TipoErrorLog.INFO);
            }

        }
    }
}
