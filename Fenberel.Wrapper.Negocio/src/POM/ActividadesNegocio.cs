/*
 * Fetches a list of activities from the configured service, keeps the ones worth showing and
 * returns them with the service's Meta and Errors. GetActivities calls the inherited Ejecutar with
 * the caller's token and parses the reply into a temporary Actividades. It then hands that object
 * to FiltrarYDarFormatoFecha, which filters, caps and reformats dates into a fresh list. Every log
 * call goes through ?. or a null check, so the class also works when built with the one-argument
 * constructor.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.Actividades; using Newtonsoft.Json;
using Fenberel.Services;
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Negocio.POM
{
    public class ActividadesNegocio:POMBaseRepository
    {
        #region Propiedades
        /// <summary>
        /// Null when the one-argument constructor is used; GetActivities then skips all logging and
        /// leaves Meta.messageId unset.
        /// </summary>
        private DataLogInterno DataLogInterno;
        #endregion Propiedades
        #region Constructores
        
            /// <summary>
            /// Constructor de la clase
            /// </summary>
            /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
            public ActividadesNegocio(ConfiguracionAmbiente configuracion)
            {
                this.Ambiente = configuracion;
            }

            /// <summary>
            /// Constructor de la clase para loguear
            /// </summary>
            /// <param name="configuracion">Configuracion del ambiente de ejecución del servicio</param>
            /// <param name="_DataLogInterno">Data Log para el log interno del servicio</param>
            public ActividadesNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
            {
                this.Ambiente = configuracion;
                this.DataLogInterno = _DataLogInterno;
            }

            #endregion
            #region Métodos
            public Actividades GetActivities(string token)
            {
           
            Actividades response = new Actividades();
            string URLServer = this.Ambiente.URL;
            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(URLServer, TipoLog.Request));
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"), Serilog.Events.LogEventLevel.Information);
                // Unlike the other POM classes, this call passes a third argument, "POST", along
                // with the URL and token.
                string str = this.Ejecutar(URLServer, token, "POST");
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"), Serilog.Events.LogEventLevel.Information);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(str, TipoLog.ResponseMensaje), Serilog.Events.LogEventLevel.Information);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"), Serilog.Events.LogEventLevel.Information);
                // The reply is parsed into a generic JSON object, and its ToString() text, not the
                // raw string, is what the Actividades constructor receives; text that is not valid
                // JSON throws here and ends in the catch below.
                object response_obj = JsonConvert.DeserializeObject(str);
                Actividades temporal_activities = new Actividades(response_obj.ToString());
                List<DatumActividades> tmpActividadesLst = new List<DatumActividades>();

                // With a null Datum the filter is skipped and the response gets an empty list
                // rather than null.
                if (temporal_activities.Datum != null)
                {
                    FiltrarYDarFormatoFecha(temporal_activities, tmpActividadesLst);
                }
                response.Datum = tmpActividadesLst;
                response.Meta = temporal_activities.Meta;
                response.Errors = temporal_activities.Errors;

            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(String.Format("Error en {0}", typeof(ActividadesNegocio).Name), TipoLog.ErrorGenerico), Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs on success and on failure, but only the success path returns this response
                // with the id in it.
                if (DataLogInterno != null) response.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Request));
            }
            return response;
            }

            private void FiltrarYDarFormatoFecha(Actividades tmp_actividades, List<DatumActividades> lista)
            {
                // FindAll returns a new list, so trimming it below leaves
                // temporal_activities.Datum untouched; items with any of the three excluded
                // movement codes or with a null or empty description are dropped.
                var tmpActividadesLst = tmp_actividades.Datum.FindAll(s => s.movement_code != "VERUSUAL" && s.movement_code != "COPEFREC" && s.movement_code != "DAS_CADH" && !string.IsNullOrEmpty(s.description));
                var cant = tmpActividadesLst.Count;
                int diff = 0;
                // Keeps at most the first 30 matches in their original order: with 45 matches,
                // diff is 15 and RemoveRange(30, 15) drops indices 30 to 44.
                if (cant > 30)
                {
                    diff = cant - 30;
                    tmpActividadesLst.RemoveRange(30, diff);
                }
                foreach (var actividad in tmpActividadesLst)
                {
                    // Only a present process_date is rewritten. Every item is added either way.
                    if (!string.IsNullOrEmpty(actividad.process_date))
                    {
                        // Reads positions 0–3, 5–6 and 8–9, so a value shaped like yyyy-MM-dd...
                        // becomes dd/MM/yyyy; a non-empty value shorter than 10 characters makes
                        // Substring throw, which GetActivities logs and rethrows.
                        actividad.process_date = actividad.process_date.Substring(8, 2) + "/" + actividad.process_date.Substring(5, 2) + "/" + actividad.process_date.Substring(0, 4);
                        lista.Add(actividad);
                    }
                    else
                    {                       
                        lista.Add(actividad);
                    }
                }
            }



        #endregion
    }
}
