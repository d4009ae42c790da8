/*
 * Fetches a person's registry record by CUIT through the inherited Ejecutar call and deserializes
 * the returned JSON text into a response for either a physical or a legal person. For a physical
 * person the same JSON is parsed a second time to build a month-day-year birth date from three
 * separate fields. Logging goes through an optional DataLogInterno that only the two-argument
 * constructor sets, so every log call is guarded with ?. or a null check. Any failure is logged
 * and rethrown wrapped in a new Exception, and a finally block copies the log's message id into
 * response.meta.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services;
using Fenberel.Core.Services.AFIP;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.AFIP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Fenberel.Wrapper.Negocio.AFIP
{
    public class ConsultaPadronNegocio : AFIPRepository
    {
        /// <summary>
        /// Stays null when the one-argument constructor is used, in which case the methods run
        /// without writing any log.
        /// </summary>
        private DataLogInterno DataLogInterno;
        public ConsultaPadronNegocio(ConfiguracionAmbiente configuracion)
        {
            this.Ambiente = configuracion;
        }
        public ConsultaPadronNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
            // Records the environment URL as the log's service, so this constructor needs a
            // non-null log object.
            DataLogInterno.Servicio = this.Ambiente.URL;
        }
        public DatosPadronPersonaFisicaResponse GetDatosPadronPersonaFisica(string cuit)
        {
            DatosPadronPersonaFisicaResponse response = new DatosPadronPersonaFisicaResponse();

            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio getDatosPadronPersonas Fisicas.", TipoLog.LogServicio));

            try
            {
                // The raw response text is kept because it is used twice: once for typed
                // deserialization and once for the date lookup below.
                var respuesta = Ejecutar(cuit);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Deserealizo la respuesta.", TipoLog.LogServicio));
                response = JsonConvert.DeserializeObject<DatosPadronPersonaFisicaResponse>(respuesta);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Deserealización OK.", TipoLog.LogServicio));

                //FechaNacimiento Seteo
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio obtención de fecha de nacimiento.", TipoLog.LogServicio));
                // Worked example: year 1985, month_value 3 and day_of_month 7 give "03-07-1985",
                // since month and day are left-padded to two digits and the year is appended as
                // is.
                JObject datosJson = JObject.Parse(respuesta);
                if (datosJson["data"] != null)
                {
                    if (datosJson["data"]["fecha_nacimiento"] != null)
                    {
                        JToken year = datosJson["data"]["fecha_nacimiento"]["year"];
                        JToken month = datosJson["data"]["fecha_nacimiento"]["month_value"];
                        JToken day = datosJson["data"]["fecha_nacimiento"]["day_of_month"];

                        // All three parts must be present; if any is missing,
                        // fecha_nacimiento_formateada keeps whatever deserialization left in it.
                        if (year != null && month != null && day != null)
                        {
                            response.data.fecha_nacimiento_formateada = month.ToString().PadLeft(2, '0') + "-" + day.ToString().PadLeft(2, '0') + "-" + year;
                        }
                    }
                }
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin obtención de fecha de nacimiento.", TipoLog.LogServicio));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin getDatosPadronPersonas Fisicas.", TipoLog.LogServicio));
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(string.Format("Error en {0}", typeof(ConsultaPadronNegocio).Name), TipoLog.LogError), Serilog.Events.LogEventLevel.Error, ex);
                // The new exception keeps the original message and carries the original as its
                // inner exception.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs on both success and failure; on the failure path response is still the
                // object created at the start of the method.
                if (DataLogInterno != null) response.meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.LogServicio));
            }

            return response;

        }

        /// <summary>
        /// Same flow as the physical-person query, except that the start message is logged inside
        /// the try and no field is computed after deserialization.
        /// </summary>
        public DatosPadronPersonaJuridicaResponse GetDatosPadronPersonaJuridica(string cuit)
        {

            DatosPadronPersonaJuridicaResponse response = new DatosPadronPersonaJuridicaResponse();
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Inicio getDatosPadronPersonas Juridicas.", TipoLog.LogServicio));
                var respuesta = Ejecutar(cuit);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Deserealizo la respuesta.", TipoLog.LogServicio));
                response = JsonConvert.DeserializeObject<DatosPadronPersonaJuridicaResponse>(respuesta);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Deserealización OK.", TipoLog.LogServicio));

                JObject datosJson = JObject.Parse(respuesta);

                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin getDatosPadronPersonas Juridicas.", TipoLog.LogServicio));
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(string.Format("Error en {0}", typeof(ConsultaPadronNegocio).Name), TipoLog.LogError), Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                if (DataLogInterno != null) response.meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.LogServicio));
            }

            return response;

        }
    }
}
