/*
 * Builds and sends the request that gets a journey token for a legajo and branch, through the
 * YPRMRepository base. The request text is the environment's Datosdeconfiguracion template with
 * two placeholders filled in. The XML answer goes back to the caller, and each step is logged when
 * a DataLogInterno was supplied.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Log;
using Serilog.Events;
using System;
using System.Xml;

namespace Fenberel.Wrapper.Negocio.YPRM
{
    public class ObtenerTokenJourney : YPRMRepository
    {
        private DataLogInterno DataLogInterno;

        /// <summary>
        /// Método constructor del servicio ObtenerTokenJourney
        /// </summary>
        /// <param name="configuracion"></param>
        public ObtenerTokenJourney(ConfiguracionAmbiente configuracion)
        {
            // No logger is kept with this constructor, so the logging calls in
            // ObtenerTokenJourneyPorLegajo are skipped.
            this.Ambiente = configuracion;
          
        }

        /// <summary>
        /// Método constructor del servicio ObtenerTokenJourney con Log
        /// </summary>
        /// <param name="configuracion"></param>
        public ObtenerTokenJourney(ConfiguracionAmbiente configuracion,DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
            // Sets the logger's Servicio to the configured URL; a null _DataLogInterno makes this
            // line throw.
            DataLogInterno.Servicio = this.Ambiente.URL;
        }


        /// <summary>
        /// Metodo ObtenerTokenJourneyPorLegajo
        /// </summary>
        /// <param name="IdLegajo">id Legajo</param>
        /// <param name="nroSucursal">id Sucursal</param>
        /// <returns>xml Document</returns>
        public XmlDocument ObtenerTokenJourneyPorLegajo(Core.Domain.EncabezadoBusRequest header, string IdLegajo, string nroSucursal)
        {
           
            XmlDocument result = new XmlDocument();
            var url = this.Ambiente.URL;
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Info), LogEventLevel.Information);
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio Armado de Header"), LogEventLevel.Information);
                string datosConfiguracion = this.Ambiente.Datosdeconfiguracion;
                // These are plain string Replace calls, not string.Format: every "{0}" becomes
                // nroSucursal, every "{1}" becomes IdLegajo, other braces are left alone, and a
                // null argument removes its placeholder. For example, "<s>{0}</s><l>{1}</l>" with
                // "12" and "A1" gives "<s>12</s><l>A1</l>". A null template throws here and goes
                // through the catch below.
                datosConfiguracion = datosConfiguracion.Replace("{0}", nroSucursal);
                datosConfiguracion = datosConfiguracion.Replace("{1}", IdLegajo);

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(datosConfiguracion, TipoLog.Request),LogEventLevel.Information);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin Armado de Header"), LogEventLevel.Information);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), LogEventLevel.Information);

                result = base.Ejecutar(datosConfiguracion);

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), LogEventLevel.Information);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(result.InnerXml, TipoLog.Response), LogEventLevel.Information);

                // When VerificarRespuestaBUS flags the answer, the same response is logged again
                // at Error level. The result is returned either way, so callers get a flagged
                // response as a normal return value.
                if (Funciones.VerificarRespuestaBUS(result))
                {
                    DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(result.InnerXml, TipoLog.Response), Serilog.Events.LogEventLevel.Error);
                }
                return result;
            }
            catch (Exception ex)
            {
                // The error is logged with the exception attached and then rethrown, wrapped with
                // the same message.
                DataLogInterno?.SetDataLog(this.DataLogInterno.objLogueo.Get($"Error en {typeof(ObtenerTokenJourney).Name}", TipoLog.Error),
                    LogEventLevel.Error, ex);

                throw new Exception(ex.Message, ex);
            }
        }

    }
}
