/*
 * Sends a request built from the idHost, anio and mes values to a WSH backend and maps the XML
 * reply into a ResultadoNetoResponse. ObtenerResultadoNeto fills three placeholders in the
 * configured request template and calls the inherited Ejecutar, which returns an XmlDocument. It
 * hands that document to ResultadoNetoMapeo together with the response it returns. All logging
 * goes through ?. or a null check, so the method also runs when DataLogInterno was never set.
 */
using System;
using Fenberel.Wrapper.Entidades.WSH.ResultadoNeto;
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Services.WSH;

namespace Fenberel.Wrapper.Negocio.WSH.ResultadoNeto
{
    public class ResultadoNetoNegocio : WSHRepository
    {
        #region Propiedades

        private DataLogInterno DataLogInterno;

        #endregion Propiedades

        #region Constructores

        /// <summary>
        /// Constructor de la clase
        /// </summary>
        /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
        public ResultadoNetoNegocio(ConfiguracionAmbiente configuracion)
        {
            this.Ambiente = configuracion;
        }

        /// <summary>
        /// Constructor de la clase para loguear
        /// </summary>
        /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
        /// <param name="_DataLogInterno">Data Log para el log interno del servicio</param>
        public ResultadoNetoNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
            // Only this constructor sets DataLogInterno; without it ObtenerResultadoNeto writes no
            // internal log.
            DataLogInterno.Servicio = this.Ambiente.URL;
        }

        #endregion Constructores

        #region Métodos

        /// <summary>
        /// Metodo para invocar al servicio.
        /// </summary>
        public ResultadoNetoResponse ObtenerResultadoNeto(string idHost, string anio, string mes)
        {
            ResultadoNetoResponse response = new ResultadoNetoResponse();

            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            string URLServer = this.Ambiente.URL;
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(URLServer, TipoLog.Request));

            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Request"), Serilog.Events.LogEventLevel.Information);
                string requestService = this.Ambiente.Datosdeconfiguracion;

                // Replacements run in order, so text inserted for {0} or {1} that itself contains
                // a later placeholder is replaced too; a null argument becomes empty text. For
                // example idHost "A1", anio null and mes "3" turn "{0}|{1}|{2}" into "A1||3".
                requestService = requestService.Replace("{0}", (idHost == null ? "" : idHost.ToString()));
                requestService = requestService.Replace("{1}", (anio == null ? "" : anio.ToString()));
                requestService = requestService.Replace("{2}", (mes == null ? "" : mes.ToString()));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(requestService, TipoLog.RequestMensaje), Serilog.Events.LogEventLevel.Information);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Request"), Serilog.Events.LogEventLevel.Information);

                #region NIVEL WSHOST
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), Serilog.Events.LogEventLevel.Information);
                // Unlike the POM classes, this Ejecutar overload returns an XmlDocument, whose
                // InnerXml is what gets logged as the response.
                document = this.Ejecutar(requestService);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), Serilog.Events.LogEventLevel.Information);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(document.InnerXml, TipoLog.ResponseMensaje), Serilog.Events.LogEventLevel.Information);
                // The mapper receives the document and the same response object that this method
                // returns.
                var mapper = new ResultadoNetoMapeo(document);
                mapper.EvaluarRespuesta(response);


                #endregion

            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(String.Format("Error en {0}", typeof(ResultadoNetoNegocio).Name), TipoLog.ErrorGenerico), Serilog.Events.LogEventLevel.Error, ex);
                // Callers see only a plain Exception; the original, with its type, stays available
                // as InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Without a log, the response's messageId is left untouched.
                if (DataLogInterno != null) response.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request));
            }
            return response;
        }

        #endregion Métodos

    }
}
