/*
 * Sends NroCuenta, FechaDesde and FechaHasta, XML-escaped, together with the serialized header, by
 * filling the configured request text and running it through the inherited Ejecutar.
 * TenenciaTarjetasMapeo then processes the response XML into the MovimientosTarjetaCreditoResponse
 * that is returned. The only constructor requires a DataLogInterno, and each step is logged
 * through it without null checks.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades.BUS.Tarjetas;
using Fenberel.Wrapper.Entidades.Log;
using System;
using System.Security;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.Tarjetas
{
    public class TenenciaTarjetasNegocio : BUSBaseRepository
    {
        DataLogInterno DataLogInterno;

        /// <summary>
        /// _DataLogInterno must not be null. Its Servicio property is set here, and the listing
        /// method logs through it unconditionally.
        /// </summary>
        public TenenciaTarjetasNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            DataLogInterno.Servicio = Ambiente.URL;
        }

        /// <summary>
        /// The dates are passed as strings and are only escaped, not parsed or checked. Their
        /// format must therefore already be what the configured template and the service accept.
        /// </summary>
        public MovimientosTarjetaCreditoResponse ListarMovimientosTarjetaCredito(EncabezadoBusRequest header, string NroCuenta, string FechaDesde, string FechaHasta)
        {
            MovimientosTarjetaCreditoResponse result = new MovimientosTarjetaCreditoResponse();
            XmlDocument xml = new XmlDocument();

            string Request = Ambiente.URL;
            // This call is logged outside the try block, so a failure here escapes without being
            // wrapped.
            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(Request, TipoLog.Servicio));

            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));
                var Datosdeconfiguracion = Ambiente.Datosdeconfiguracion;
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{0}", Core.Helpers.Misc.Serializar(header));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{1}", SecurityElement.Escape(NroCuenta));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{2}", SecurityElement.Escape(FechaDesde));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{3}", SecurityElement.Escape(FechaHasta));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(Datosdeconfiguracion, TipoLog.Request));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));

                xml = Ejecutar(Datosdeconfiguracion);

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(xml.InnerXml, TipoLog.Response));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Mapeo de respuesta del Servicio."));
                // The mapper receives the response, then EvaluarRespuesta receives the result
                // object that is later returned. Unlike the PDF generators, no
                // VerificarRespuestaBUS check is made here; this mapping step is the only
                // processing of the response.
                var MapeoTenenciaTarjetasMapeo = new TenenciaTarjetasMapeo(xml);
                MapeoTenenciaTarjetasMapeo.EvaluarRespuesta(result);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin Mapeo de respuesta del Servicio."));
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(string.Format("Error en {0}", typeof(TenenciaTarjetasNegocio).Name), TipoLog.Excepcion), Serilog.Events.LogEventLevel.Error, ex);
                // Any failure, including one during mapping, is wrapped in a plain Exception with
                // the original as InnerException. The caller gets no partial result.
                throw new Exception(ex.Message, ex);
            }

            return result;
        }
    }
}
