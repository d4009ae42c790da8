/*
 * Calls the next-points-expiry service for one contract and returns the mapped response.
 * ObtenerListaProximosVencimientosPuntosQuiero fills the configured request template, sends it
 * through the inherited Ejecutar, hands the reply to ListarProximosVencimientoPuntosMapeo and
 * swaps in a connection-error response when the mapper reports failure. Every log call goes
 * through the optional DataLogInterno, so the same flow runs with or without logging.
 */
using System;
using System.Security;
using System.Xml;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades.Log;

namespace Fenberel.Wrapper.Negocio.BUS.ListarProximosVencimientoPuntos
{
    public class ListarProximosVencimientoPuntosNegocio : BUSBaseRepository
    {
        private DataLogInterno DataLogInterno;

        public ListarProximosVencimientoPuntosNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        /// <summary>
        /// Only this constructor sets DataLogInterno; with the other one
        /// ObtenerListaProximosVencimientosPuntosQuiero writes no internal log.
        /// </summary>
        public ListarProximosVencimientoPuntosNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            // Dereferences the log argument, so a null _DataLogInterno fails here; the service URL
            // is stored for later log entries.
            DataLogInterno.Servicio = Ambiente.URL;
        }

        public ListarProximosVencimientoPuntosResponse ObtenerListaProximosVencimientosPuntosQuiero(EncabezadoBusRequest header, ListarProximosVencimientoPuntosRequest request)
        {
            var response = new ListarProximosVencimientoPuntosResponse();
            XmlDocument respuestaSTR = new XmlDocument();
            var url = Ambiente.URL;

            // Logged before the try block, so the URL reaches the trace even when building the
            // request throws.
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Traza));

            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));
                string st = Ambiente.Datosdeconfiguracion;
                // The template holds placeholders: {0} receives the header serialized in the
                // bgbaheader namespace with prefix _01, and {1} the contract id.
                st = st.Replace("{0}", Misc.Serializar<EncabezadoBusRequest>(header, "http://ws.servicios.example/webservices/globales/bgbaheader/2_0_0", "_01"));
                #region Armado de Request
              
                // SecurityElement.Escape turns characters such as & and < into XML entities, so an
                // id like A&B is sent as A&amp;B inside the envelope.
                st = st.Replace("{1}", SecurityElement.Escape(request.Datos.IdContrato));

                #endregion

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(st, TipoLog.Peticion));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                respuestaSTR = base.Ejecutar(st);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(respuestaSTR.InnerXml, TipoLog.Respuesta));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Mapeo de respuesta del Servicio."));
                var respuesta = new ListarProximosVencimientoPuntosMapeo(respuestaSTR);
                respuesta.EvaluarRespuesta(response);

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Mapeo de respuesta del Servicio."));
                // On a non-OK result the mapped data is discarded, but the Severidad, Codigo and
                // Descripcion read by the mapper survive through the passed result block.
                if (!respuesta.Exitoso)
                    response = new ListarProximosVencimientoPuntosResponse(new Evento(TipoEventoEnum.ConexionServicio), response.QUATEVOResultadoOperacion);
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ListarProximosVencimientoPuntosNegocio).Name}",TipoLog.ReglaNegocio), Serilog.Events.LogEventLevel.Error, ex);
                // Logged, then rethrown wrapped with the same message, so parse errors from the
                // mapper also reach the caller this way.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs after the failure-path replacement, so the message id lands on the response
                // actually returned; it is set only when logging is configured.
                if (DataLogInterno != null) response.QUATEVOResultadoOperacion.MessageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Traza));
            }
            return response;
        }
    }
}
