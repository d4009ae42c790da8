/*
 * Answers a GET for a person's data read from the NV replica, using the "ReplicaNVPersona"
 * configuration and tagging log entries with the BUS_Modificacion origin.
 * ModificacionPersonasNegocio fetches the entity for the person and type along with the CRM user,
 * and the result is serialized and reparsed into a JObject. A null entity becomes a response
 * carrying an Error_NoEncontrado event, and any exception becomes one carrying No_Esta_Disponible.
 * The finally block writes start and end log entries around every call.
 */
using Fenberel.Core;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades.AdmConfidencialidadPersona;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.CRM;
using Fenberel.Wrapper.Negocio.POM;
using Newtonsoft.Json;
using System;
using System.Data.SqlClient;
using System.Net.Http;
using System.Web;
using Fenberel.Wrapper.Entidades;
using Entidades = Fenberel.Wrapper.Entidades;
using Newtonsoft.Json.Linq;
using System.Web.Http;

using System.Xml.Xsl;
using Polly.Retry;
using Polly;
using Fenberel.Wrapper.Negocio.SIBEL;
using Fenberel.Wrapper.Negocio.NVSM.Persona;
using Serilog.Events;

namespace Fenberel.Wrapper.API.Controllers.NVSM
{
    public class ModificacionPersonaController : ControllerGenerica
    {

        private Logueo _logueo;

        private String ServiceName = "ReplicaNVPersona";


        public ModificacionPersonaController()
        {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.BUS_Modificacion);
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        /// <summary>
        /// Metodo que obtiene los datos de la persona desde la replica NV
        /// </summary>
        /// <param name="IdPersona"></param>
        [HttpGet]
        [Route("api/ReplicaNV/ObtenerReplicaNVPersona")]
        public object ObtenerReplicaNVPersona(string IdPersona, string TipoPersona)
        {
            // The IdPersona query argument is overwritten by idPersona from the base controller,
            // while TipoPersona is still taken from the caller.
            IdPersona = idPersona;


            //Log Inicio
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Inicio {ServiceName}"));

            // retorno is assigned on every path through the try and catch, so it is definitely set
            // when returned.
            object retorno;

            try
            {
                //Asignar valor a HostId.
                _loggerServices.IdHost =  IdPersona;

                //Obtengo el contexto de configuraciones para el servicio(Configuraciones)
                ModificacionPersonasNegocio modificacionPersonasNegocio = new ModificacionPersonasNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);

                string jsonResult = JsonConvert.SerializeObject(modificacionPersonasNegocio.ObtenerEntidadDesdeReplica(IdPersona, TipoPersona, usuarioCRM));
                // SerializeObject never returns null here. A null entity is serialized as
                // "null", so that string is also treated as an empty result.
                if (jsonResult == null || jsonResult == "null")
                {
                    retorno = JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.ModificacionPersonaResponse(new Entidades.Evento(Entidades.Enums.TipoEventoEnum.Error_NoEncontrado))));
                }
                else
                {
                    // JObject.Parse accepts only a JSON object. If the entity serializes to an
                    // array or a scalar, Parse throws and the catch answers with
                    // No_Esta_Disponible.
                    retorno = JObject.Parse(jsonResult.ToString());
                }
            }
            catch (Exception e)
            {
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Error en {ServiceName}. Excepción: {e?.ToString()}", TipoLog.errorInterno), LogEventLevel.Error);
                // Every failure, from building the business object through parsing, ends here. The
                // caller receives a response with an event rather than the exception.
                retorno = JObject.Parse(JsonConvert.SerializeObject(new Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.ModificacionPersonaResponse(new Entidades.Evento(Entidades.Enums.TipoEventoEnum.No_Esta_Disponible))));
            }
            finally
            {
                //Log Fin
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Fin {ServiceName}"));
            }

            return retorno;
        }

    }
}
