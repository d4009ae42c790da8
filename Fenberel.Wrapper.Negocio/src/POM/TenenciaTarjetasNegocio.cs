/*
 * Calls the card service at the configured Ambiente URL with a caller's token and turns the JSON
 * reply into card entities: a holdings summary, or a credit or debit profile chosen by card type.
 * Each path runs the same sequence: log the URL, call Ejecutar, log the raw output, parse it with
 * Newtonsoft, then build the entity from the re-serialized JSON text. Failures are logged at Error
 * level and rethrown as a plain Exception wrapping the original. A finally block copies the log's
 * MessageId into response.Meta. All logging goes through the DataLogInterno given to the second
 * constructor.
 */
using System;
using System.Net.Http;
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Enums;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta;
using Fenberel.Wrapper.Entidades.Tenencias.Tarjetas;
using Newtonsoft.Json;
using Serilog.Events;

namespace Fenberel.Wrapper.Negocio.POM
{
    public class TenenciaTarjetasNegocio : POMBaseRepository
    {
        /// <summary>
        /// Every method here dereferences this field and its objLogueo cast to Logueo without a
        /// null check, so it is set only by the three-argument constructor.
        /// </summary>
        private DataLogInterno DataLogInterno;
        private TiposTarjetaEnum tiposTarjetaEnum;

        /// <summary>
        /// Sets only Ambiente and leaves DataLogInterno null, so the methods below would fail on
        /// their first log call for an instance built this way.
        /// </summary>
        public TenenciaTarjetasNegocio(ConfiguracionAmbiente configuracion)
        {
            this.Ambiente = configuracion;
        }

        /// <summary>
        /// The card type is optional and falls back to the enum's default value when omitted.
        /// </summary>
        public TenenciaTarjetasNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno, TiposTarjetaEnum _tiposTarjetaEnum = default(TiposTarjetaEnum))
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
            this.tiposTarjetaEnum = _tiposTarjetaEnum;
        }

        public TenenciaTarjeta GetCardsSummary(string token)
        {
            var response = new TenenciaTarjeta();
           
            var urlServicio = string.Empty;
            // The summary uses Ambiente.URL as configured, with no placeholder substitution,
            // unlike GetCardsProfile.
            urlServicio = Ambiente.URL;
            DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(urlServicio, TipoLog.Motriz));

            try
            {
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Voy a ejecutar la invocación al servicio"));
                var outPut = Ejecutar(urlServicio, token);
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Finalicé la invocación al servicio"));

                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(outPut, TipoLog.MotrizResult));

                //Convierto el response en parte de la respuesta
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Voy a deserializar el response"));
                // DeserializeObject without a target type yields a generic JSON token, and
                // ToString turns it back into JSON text for the entity's string constructor. An
                // empty or non-JSON body makes this step throw, and the catch below handles it.
                object jsonObject = JsonConvert.DeserializeObject(outPut);
                response = new TenenciaTarjeta(jsonObject.ToString());
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(String.Format("Error en {0}", typeof(TenenciaTarjetasNegocio).Name), TipoLog.msjError), LogEventLevel.Error, ex);

                // Callers always receive System.Exception, whatever the original type was. The
                // message is copied, and the original exception is kept as InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // The finally block runs on failure as well. In that case it stamps the
                // default-constructed TenenciaTarjeta, which is discarded while the exception
                // propagates.
                response.Meta.messageId = ((Logueo)DataLogInterno.objLogueo).MessageId;
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin reglas de Negocio del servicio.", TipoLog.Motriz));
            }

            return response;
        }

        /// <summary>
        /// Returns object, so callers cast it to MovimientosTarjeta for Credito or to the debit
        /// entity for any other type.
        /// </summary>
        public object GetCardsProfile(string token ,string card_id_pom, TiposTarjetaEnum type)
        {

            // The template takes the type's description in {0} and the card id in {1}. For
            // example, with URL "base/{0}/{1}", card id "77" and a type whose description is "d",
            // the result is "base/d/77". A template without these markers is left unchanged.
            var urlServicio = Ambiente.URL.Replace("{0}", type.GetDescription()).Replace("{1}", card_id_pom);
            DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(urlServicio, TipoLog.Motriz));

            
            try
            {
                // Any type other than Credito, including the enum default, takes the debit path.
                if (type == TiposTarjetaEnum.Credito)
                    return GetCreditCardsProfile(token, urlServicio);
                else
                    return GetDebitCardsProfile(token, urlServicio);

            }
            catch (Exception ex)
            {
                // The helpers have already logged and wrapped the error, so it is logged a second
                // time here and wrapped again. The original exception therefore sits two
                // InnerException levels down.
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(String.Format("Error en {0}", typeof(TenenciaTarjetasNegocio).Name), TipoLog.msjError), LogEventLevel.Error, ex);

                throw new Exception(ex.Message, ex);
            }
          
        }

        /// <summary>
        /// Receives a URL that GetCardsProfile has already resolved and parses the reply as credit
        /// card movements.
        /// </summary>
        private MovimientosTarjeta GetCreditCardsProfile(string token, string url)
        {
            var response = new MovimientosTarjeta();
            
            

            try
            {
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Voy a ejecutar la invocación al servicio"));
                var outPut = Ejecutar(url, token);
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Finalicé la invocación al servicio"));

                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(outPut, TipoLog.MotrizResult));

                //Convierto el response en parte de la respuesta
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Voy a deserializar el response"));
                object jsonObject = JsonConvert.DeserializeObject(outPut);
                response = new MovimientosTarjeta(jsonObject.ToString());
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(String.Format("Error en {0}", typeof(TenenciaTarjetasNegocio).Name), TipoLog.msjError), LogEventLevel.Error, ex);

                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Stamps the MessageId on success and on failure alike, as in GetCardsSummary.
                response.Meta.messageId = ((Logueo)DataLogInterno.objLogueo).MessageId;
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin reglas de Negocio del servicio.", TipoLog.Motriz));
            }

            return response;
        }

        /// <summary>
        /// Debit counterpart of GetCreditCardsProfile. It has the same steps, but the reply is
        /// parsed into the debit movements entity.
        /// </summary>
        private Entidades.Tenencias.MovimientosTarjetaDebito.MovimientosTarjetaDebito GetDebitCardsProfile(string token, string url)
        {
            var response = new Entidades.Tenencias.MovimientosTarjetaDebito.MovimientosTarjetaDebito();

            try
            {
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Voy a ejecutar la invocación al servicio"));
                var outPut = Ejecutar(url, token);
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Finalicé la invocación al servicio"));

                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(outPut, TipoLog.MotrizResult));

                //Convierto el response en parte de la respuesta
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Voy a deserializar el response"));
                object jsonObject = JsonConvert.DeserializeObject(outPut);
                response = new Entidades.Tenencias.MovimientosTarjetaDebito.MovimientosTarjetaDebito(jsonObject.ToString());
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get(String.Format("Error en {0}", typeof(TenenciaTarjetasNegocio).Name), TipoLog.msjError), LogEventLevel.Error, ex);

                throw new Exception(ex.Message, ex);
            }
            finally
            {
                response.Meta.messageId = ((Logueo)DataLogInterno.objLogueo).MessageId;
                DataLogInterno.SetDataLog(((Logueo)DataLogInterno.objLogueo).Get("Fin reglas de Negocio del servicio.", TipoLog.Motriz));
            }

            return response;
        }
    }
}
