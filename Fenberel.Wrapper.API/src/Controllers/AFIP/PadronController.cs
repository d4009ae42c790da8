/*
 * Exposes two GET endpoints that look up a cuit in an AFIP registry, one for natural persons and
 * one for legal entities. Each builds a ConsultaPadronNegocio from the configuration entry named
 * after ServiceName and passes it the cuit. The result is serialized with Newtonsoft and reparsed
 * as a JObject. Each endpoint logs Inicio before its try block and Fin in its finally block, so
 * Fin is written on success and on error.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.AFIP;
using Fenberel.Wrapper.API.Configuraciones.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.AFIP
{
    /// <summary>
    /// Controlador para consultar datos de padrones de AFIP
    /// </summary>
    public class PadronController : ControllerGenerica
    {
        private Logueo _logueo;

        /// <summary>
        /// This field names both the log messages and the configuration entry that is looked up.
        /// </summary>
        private string ServiceName = "ObtenerDatosPadronPersonaFisica";

        /// <summary>
        /// constructor
        /// </summary>
        public PadronController()
        {
            // Tags the shared log object with the PROCESOS origin, then keeps that same object,
            // cast to Logueo, to build every entry passed to SetDataLog.
            this._loggerServices.objLogueo.setOrigen(OrigenExterno.PROCESOS); 

            this._logueo = (Logueo)this._loggerServices.objLogueo;
        }

        /// <summary>
        /// Request para consultar un padron de persona fisica
        /// </summary>
        [HttpGet]
        [Route("api/AFIP/ObtenerDatosPadronPersonaFisica")]
        public dynamic ObtenerDatosPadronPersonaFisica(string cuit)
        {
            this._loggerServices.SetDataLog(this._logueo.Get("Inicio " + this.ServiceName), TipoErrorLog.INFO);

            try
            {
                // Stores the cuit on the shared logger as its IdHost.
                this._loggerServices.IdHost = cuit;
                // The entry whose Nombre equals ServiceName is handed to the business object, so
                // the configured names must match these endpoint names exactly.
                ConsultaPadronNegocio negocio = new ConsultaPadronNegocio(this.ConfiguracionAmbiente.Find(delegate (ConfiguracionAmbiente a) { return a.Nombre == ServiceName; }), this._loggerServices);

                string xmlToJsonCuit = JsonConvert.SerializeObject(negocio.GetDatosPadronPersonaFisica(cuit));

                // JObject.Parse throws if the serialized result is not a JSON object; a null
                // result serializes to null and ends in the catch below.
                return JObject.Parse(xmlToJsonCuit);
            }
            catch (Exception ex)
            {
                this._loggerServices.SetDataLog(this._logueo.Get("Error en " + this.ServiceName + ". Excepción: " + ex, TipoLog.Error), TipoErrorLog.ERROR);
                // The caller only receives {"Message":"Error en ObtenerDatosPadronPersonaFisica"},
                // and the exception text stays in the log.
                return JObject.Parse(JsonConvert.SerializeObject(new { Message = "Error en " + ServiceName }));
            }
            finally
            {
                this._loggerServices.SetDataLog(this._logueo.Get("Fin " + this.ServiceName), TipoErrorLog.INFO);
            }

        }

        /// <summary>
        /// ObtenerDatosPadronPersonaJuridica
        /// </summary>
        [HttpGet]
        [Route("api/AFIP/ObtenerDatosPadronPersonaJuridica")]
        public dynamic ObtenerDatosPadronPersonaJuridica(string cuit)
        {
            // Overwrites the instance field, so the log lines and the configuration lookup below
            // use the juridica name.
            ServiceName = "ObtenerDatosPadronPersonaJuridica";

            this._loggerServices.SetDataLog(this._logueo.Get("Inicio " + this.ServiceName), TipoErrorLog.INFO);

            try
            {
                ConsultaPadronNegocio negocio = new ConsultaPadronNegocio(this.ConfiguracionAmbiente.Find(delegate (ConfiguracionAmbiente a) { return a.Nombre == ServiceName; }), this._loggerServices);

                string xmlToJsonCuit = JsonConvert.SerializeObject(negocio.GetDatosPadronPersonaJuridica(cuit));

                return JObject.Parse(xmlToJsonCuit);
            }
            catch (Exception ex)
            {
                this._loggerServices.SetDataLog(this._logueo.Get("Error en " + this.ServiceName + ". Excepción: " + ex, TipoLog.Error), TipoErrorLog.ERROR);
                // Same error shape as the other endpoint, with the juridica service name in the
                // message.
                return JObject.Parse(JsonConvert.SerializeObject(new { Message = "Error en " + ServiceName }));
            }
            finally
            {
                this._loggerServices.SetDataLog(this._logueo.Get("Fin " + this.ServiceName), TipoErrorLog.INFO);
            }

        }
    }
}
