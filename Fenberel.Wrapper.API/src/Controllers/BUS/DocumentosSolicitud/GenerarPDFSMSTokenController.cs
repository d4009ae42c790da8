/*
 * Receives a PdfSmsToken by POST and asks GenerarPDFSMSTokenNegocio to produce the SMS token PDF
 * for a request. The header is preloaded with the current person id before the business object is
 * built from the GenerarDocumentacionSMSToken configuration entry and called with that header, the
 * whole configuration list and the posted data. The XmlDocument it returns is turned into JSON and
 * reparsed as a JObject. A failure yields a logged exception and a Message object, and Fin is
 * logged in every case.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.API.Configuraciones.Utils;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.BUS.DocumentosSolicitud;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Web.Http;
using System.Xml;

namespace Fenberel.Wrapper.API.Controllers.BUS.DocumentosSolicitud
{
    /// <summary>
    /// Controller para generar PDF de SMSToken
    /// </summary>
    public class GenerarPDFSMSTokenController : ControllerGenerica
    {
        private Logueo _logueo;

        private string ServiceName = "GenerarDocumentacionSMSToken";

        /// <summary>
        /// constructor
        /// </summary>
        public GenerarPDFSMSTokenController()
        {
            this._loggerServices.objLogueo.setOrigen(OrigenExterno.PROCESOS);

            this._logueo = (Logueo)this._loggerServices.objLogueo;
        }

        /// <summary>
        /// Metodo para generar PDF de SMSToken
        /// </summary>
        [HttpPost]
        [Route("api/GenerarPDFSMSTokenPorSolicitud")]
        public dynamic GenerarPDFSMSTokenPorSolicitud([FromBody] Entidades.DocumentosSolicitud.PdfSmsToken pdfSmsToken)
        {
            // The person id comes from the base controller and is used both as the logger IdHost
            // and as the header key.
            string IdHost = this.idPersona;
          
            this._loggerServices.SetDataLog(this._logueo.Get("Inicio " + this.ServiceName), TipoErrorLog.INFO);

            try
            {
                this._loggerServices.IdHost = IdHost;

                // The header must be loaded here because the business call reads this._header.
                this.PrecargarHeader(IdHost, false);

                GenerarPDFSMSTokenNegocio gn = new GenerarPDFSMSTokenNegocio(this.ConfiguracionAmbiente.Find(delegate (ConfiguracionAmbiente a) { return a.Nombre == ServiceName; }), this._loggerServices);

                XmlDocument xml = gn.GenerarPDFSMSTokenPorSolicitud(this._header, this.ConfiguracionAmbiente, pdfSmsToken);

                // The XmlDocument is converted into JSON through Newtonsoft's XML support and then
                // parsed again so the method can return a JObject.
                string xmlToJsonCuit = JsonConvert.SerializeObject(xml);

                return JObject.Parse(xmlToJsonCuit);
            }
            catch (Exception ex)
            {
                this._loggerServices.SetDataLog(this._logueo.Get("Error en " + this.ServiceName + ". Excepción: " + ex, TipoLog.Error), TipoErrorLog.ERROR);
                // The caller sees only {"Message":"Error en GenerarDocumentacionSMSToken"}.
                return JObject.Parse(JsonConvert.SerializeObject(new { Message = "Error en " + ServiceName }));
            }
            finally
            {
                this._loggerServices.SetDataLog(this._logueo.Get("Fin " + this.ServiceName), TipoErrorLog.INFO);
            }

        }
    }
}
