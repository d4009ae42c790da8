/*
 * Fetches a person's collections-and-payments variables from a WSH backend and maps them into a
 * CobrosYPagosResponse. The logging constructor wires a WSHNegocio helper that shares this
 * instance's Ambiente and DataLogInterno. ObtenerCobrosYPagos fills a configured request template
 * with idHost, runs it through that helper and lets CobrosYPagosMepeo read the helper's XML reply
 * into the response. Both the helper and the log exist only after the two-argument constructor,
 * and the method uses them without null checks.
 */
using Fenberel.Wrapper.Entidades.WSH.CobrosYPagos;
using System;
using System.Security.Cryptography;
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Services;
using Fenberel.Core.Services.WSH;

namespace Fenberel.Wrapper.Negocio.WSH.CobrosYPagos
{
    public class CobrosYPagosNegocio : WSHRepository
    {
        #region Propiedades

        private DataLogInterno DataLogInterno;
        /// <summary>
        /// A separate executor created in the two-argument constructor; the call goes through it
        /// rather than through this class's own WSHRepository base.
        /// </summary>
        private WSHNegocio Negocio;

        #endregion Propiedades

        #region Constructores  

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
        public CobrosYPagosNegocio(ConfiguracionAmbiente configuracion)
        {
            this.Ambiente = configuracion;
        }

        /// <summary>
        /// Constructor de la clase para loguear
        /// </summary>
        /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
        /// <param name="_DataLogInterno">Data Log para el log interno del servicio</param>
        public CobrosYPagosNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
            // Ties the log's Servicio to the configured URL before the helper below receives the
            // same log object.
            DataLogInterno.Servicio = this.Ambiente.URL;

            this.Negocio = new WSHNegocio(this.Ambiente, this.DataLogInterno);
        }

        #endregion Constructores

        #region Métodos

        public CobrosYPagosResponse ObtenerCobrosYPagos(String idHost)
        {
            CobrosYPagosResponse response = new CobrosYPagosResponse();

            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            string URLServer = this.Ambiente.URL;
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(URLServer, TipoLog.Request));

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Request"), Serilog.Events.LogEventLevel.Information);
                string requestService = this.Ambiente.Datosdeconfiguracion;

                // Every "{0}" in the template is replaced; a null idHost leaves empty text where
                // it stood.
                requestService = requestService.Replace("{0}", (idHost == null ? "" : idHost.ToString()));

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(requestService, TipoLog.RequestMensaje), Serilog.Events.LogEventLevel.Information);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Request"), Serilog.Events.LogEventLevel.Information);

                #region NIVEL WSHOST

                Negocio.Ejecutar(requestService);

                // Built after Ejecutar, so it reads whatever reply that call left in
                // _xmlDocumentResponse; Evaluar fills InstanciaVariablePersonas only when
                // validation sets Exitoso and the operation node has children.
                var mapper = new CobrosYPagosMepeo(this.Negocio._xmlDocumentResponse);
                mapper.Evaluar(response);
                #endregion
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(String.Format("Error en {0}", typeof(CobrosYPagosNegocio).Name), TipoLog.ErrorGenerico), Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // On failure this stamps the initial empty response, which is discarded as the
                // rethrown exception propagates.
                response.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request));
            }

            return response;
        }

        #endregion Métodos
    }
}
