/*
 * Retrieves an investments summary by calling the configured URL unchanged with an empty token and
 * parsing the JSON reply into an InfoRelevante. Logging is optional: every logging call is
 * null-guarded, so either constructor works. Errors are logged and rethrown wrapped in a new
 * exception.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using Fenberel.Services;
using Microsoft.Xrm.Sdk.Query;
using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades.Tenencias.ExtractosBancarios;
using Fenberel.Wrapper.Entidades.Enums;

namespace Fenberel.Wrapper.Negocio.POM
{
    public class InfoRelevanteNegocio : POMBaseRepository
    {
        /// <summary>
        /// Set only by the two-argument constructor; null otherwise, which the null-conditional
        /// calls below tolerate.
        /// </summary>
        Core.Domain.Logueo.DataLogInterno DataLogInterno;

        public InfoRelevanteNegocio(Core.Domain.ConfiguracionAmbiente configuracion)
        {
            this.Ambiente = configuracion;
        }

        public InfoRelevanteNegocio(Core.Domain.ConfiguracionAmbiente configuracion, Core.Domain.Logueo.DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
        }

        public Wrapper.Entidades.InfoRelevante.Genericas.InfoRelevante GetInvestmentsSummary()
        {
            Entidades.InfoRelevante.Genericas.InfoRelevante eb = new Entidades.InfoRelevante.Genericas.InfoRelevante();
            var urlConPeriodo = Ambiente.URL;

            DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(urlConPeriodo, TipoLog.Herramienta));
            try
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                // Passes an empty token, so this call depends on the endpoint accepting requests
                // without one.
                var response = base.Ejecutar(Ambiente.URL, string.Empty);
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get(response, TipoLog.Respuesta));
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"));

                var result = JsonConvert.DeserializeObject(response);
                eb = new Entidades.InfoRelevante.Genericas.InfoRelevante(result.ToString());
            }
            catch (Exception ex)
            {
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Error en GetInvestmentsSummary", TipoLog.Error), Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // The message id is stamped only when a logging context exists, since the id comes
                // from it.
                if (DataLogInterno != null) eb.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno?.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Herramienta));
            }
            return eb;
        }
    }
}
