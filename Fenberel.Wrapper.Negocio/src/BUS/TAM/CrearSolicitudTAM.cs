/*
 * Fills the configured request text with the serialized header and four XML-escaped fields of a
 * SolicitudesTAM object, sends it through the inherited Ejecutar, and returns the raw XmlDocument
 * response unchanged. Every log call uses DataLogInterno with ?., so the single-argument
 * constructor gives the same behaviour without writing log entries. Failures are logged and
 * rethrown as a plain Exception wrapping the original.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.BUS.TAM;
using Fenberel.Wrapper.Entidades.Log;
using System;
using System.Collections.Generic;
using System.Security;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.BUS.TAM
{
    public class CrearSolicitudTAM : BUSBaseRepository
    {
        DataLogInterno DataLogInterno;

        /// <summary>
        /// This constructor leaves DataLogInterno null, so no internal log is written for its
        /// requests.
        /// </summary>
        public CrearSolicitudTAM(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }
        /// <summary>
        /// _DataLogInterno must be non-null, because its Servicio property is assigned here and
        /// would otherwise throw NullReferenceException.
        /// </summary>
        public CrearSolicitudTAM(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            DataLogInterno.Servicio = Ambiente.URL;
        }

        /// <summary>
        /// Callers get Ejecutar's document even when VerificarRespuestaBUS flags it; that case only
        /// produces an extra Error-level log entry. The configuracionAmbiente list is not read.
        /// </summary>
        public XmlDocument GenerarSolicitudTAM(EncabezadoBusRequest header, List<ConfiguracionAmbiente> configuracionAmbiente, SolicitudesTAM tam)
        {

            XmlDocument xml = new XmlDocument();

            string Request = Ambiente.URL;
            // This call is logged before the try block, so an exception from it is not wrapped.
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(Request, TipoLog.Servicio));
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"));

                var Datosdeconfiguracion = Ambiente.Datosdeconfiguracion;
                // The header is serialized with Misc.Serializar, and the four SolicitudesTAM
                // fields are escaped with SecurityElement.Escape. A null field, for example an
                // empty motivoRechazo left as null, makes Escape return null, and Replace then
                // removes its placeholder.
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{0}", Core.Helpers.Misc.Serializar(header));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{1}", SecurityElement.Escape(tam.idTAM));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{2}", SecurityElement.Escape(tam.idHost));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{3}", SecurityElement.Escape(tam.estado));
                Datosdeconfiguracion = Datosdeconfiguracion.Replace("{4}", SecurityElement.Escape(tam.motivoRechazo));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(Datosdeconfiguracion, TipoLog.Request));

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));

                xml = Ejecutar(Datosdeconfiguracion);

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xml.InnerXml, TipoLog.Response));

                if (Funciones.VerificarRespuestaBUS(xml))
                    DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(xml.InnerXml, TipoLog.Response), Serilog.Events.LogEventLevel.Error);
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(string.Format("Error en {0}", typeof(CrearSolicitudTAM).Name), TipoLog.Excepcion), Serilog.Events.LogEventLevel.Error, ex);
                // The original exception is kept as InnerException with the same message, so
                // callers must unwrap it to see the original type.
                throw new Exception(ex.Message, ex);
            }
            return xml;

        }
    }
}
