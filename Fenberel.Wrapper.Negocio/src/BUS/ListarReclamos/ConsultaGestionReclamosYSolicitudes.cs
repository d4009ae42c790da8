/*
 * Calls the claims-and-requests listing service for one person and returns the mapped
 * ListarReclamosResponse. ListarReclamosVigentes fills the configured request template, sends it
 * through the inherited Ejecutar, passes the reply to ConsultaGestionReclamosYSolicitudesMapeo and
 * replaces the response with a connection-error one when the mapper reports failure. Logging goes
 * through the optional DataLogInterno, so none of the steps depend on it being set.
 */
using System;
using System.Security;
using System.Xml;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.ListarReclamos;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades.Log;

namespace Fenberel.Wrapper.Negocio.BUS.ListarReclamos
{
    public class ConsultaGestionReclamosYSolicitudes : BUSBaseRepository
    {
        private DataLogInterno DataLogInterno;


        public ConsultaGestionReclamosYSolicitudes(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        /// <summary>
        /// Only this constructor sets DataLogInterno; with the other one ListarReclamosVigentes
        /// writes no internal log.
        /// </summary>
        public ConsultaGestionReclamosYSolicitudes(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            // Dereferences the log argument, so passing null fails on this line; the URL is kept
            // for later log entries.
            DataLogInterno.Servicio = Ambiente.URL;

        }


        public ListarReclamosResponse ListarReclamosVigentes(EncabezadoBusRequest header, string IdPersona)
        {
            var response = new ListarReclamosResponse();
            XmlDocument respuestaSTR = new XmlDocument();
            var url = Ambiente.URL;

            // Written before the try block, so the URL is traced even if building the request
            // throws.
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Traza));
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));
                string st = Ambiente.Datosdeconfiguracion;
                st = st.Replace("{0}", Misc.Serializar<EncabezadoBusRequest>(header, "http://ws.servicios.example/webservices/globales/bgbaheader/2_0_0", "_01"));
                #region Armado de Request
                // IdPersona fills placeholder {1} after the header fills {0};
                // SecurityElement.Escape turns ampersands, angle brackets and quotes into entities
                // so the value stays text inside the XML.
                st = st.Replace("{1}", SecurityElement.Escape(IdPersona));
                #endregion
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(st, TipoLog.Peticion));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                respuestaSTR = base.Ejecutar(st);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(respuestaSTR.InnerXml, TipoLog.Respuesta));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Mapeo de respuesta del Servicio."));
                var respuesta = new ConsultaGestionReclamosYSolicitudesMapeo(respuestaSTR);
                respuesta.EvaluarRespuesta(response);

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Mapeo de respuesta del Servicio."));
                // A non-OK result drops the mapped data; the new response carries the
                // ConexionServicio event plus the result block the mapper filled.
                if (!respuesta.Exitoso)
                    response = new ListarReclamosResponse(new Evento(TipoEventoEnum.ConexionServicio), response.QUATEVOResultadoOperacion);
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ConsultaGestionReclamosYSolicitudes).Name}",TipoLog.ReglaNegocio), Serilog.Events.LogEventLevel.Error, ex);
                // The error is logged first, then rethrown wrapped with the original message and
                // the original exception as inner.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs after any replacement above, so the message id reaches the returned
                // response, and only when logging is configured.
                if (DataLogInterno != null) response.QUATEVOResultadoOperacion.MessageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Traza));
            }
            return response;
        }
    }
}
