/*
 * Fetches fixed-term deposit data from the configured URL with a token and builds a PlazoFijo from
 * the parsed response, logging each step when a DataLogInterno is present.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Services;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.PlazoFijo;
using Newtonsoft.Json;
using Serilog.Events;
using System;
using System.Net.Http;

namespace Fenberel.Wrapper.Negocio.POM
{
    public class PlazoFijoNegocio : POMBaseRepository
    {
        /// <summary>
        /// May be null when the one-argument constructor is used; every use below goes through
        /// null-conditional access, so logging is then skipped rather than failing.
        /// </summary>
        private DataLogInterno DataLogInterno;

        public PlazoFijoNegocio(ConfiguracionAmbiente configuracion)
        {
            Ambiente = configuracion;
        }

        public PlazoFijoNegocio(ConfiguracionAmbiente configuracion, DataLogInterno _DataLogInterno)
        {
            Ambiente = configuracion;
            DataLogInterno = _DataLogInterno;
        }

        public PlazoFijo GetPlazoFijo(string token)
        {
            PlazoFijo objPlazoFijo = new PlazoFijo();

            string url = Ambiente.URL;
            var data = DataLogInterno?.objLogueo.Get(url, TipoLog.ParametrosEntrada);
            DataLogInterno?.SetDataLog(data);

            try
            {
                data = DataLogInterno?.objLogueo.Get($"Voy a ejecutar la invocación al servicio");
                DataLogInterno?.SetDataLog(data);
                // Calls the base helper with only the URL and the token, with no request body; the
                // URL is used without placeholder substitution.
                var response = base.Ejecutar(url, token);
                data = DataLogInterno?.objLogueo.Get($"Finalicé la invocación al servicio");
                DataLogInterno?.SetDataLog(data);
                data = DataLogInterno?.objLogueo.Get(response, TipoLog.ResponseJson);
                DataLogInterno?.SetDataLog(data);
                data = DataLogInterno?.objLogueo.Get($"Voy a deserializar el response");
                DataLogInterno?.SetDataLog(data);
                // Parsing and then calling ToString validates the JSON and passes re-formatted
                // text to the PlazoFijo constructor; a parse error goes to the catch.
                dynamic jsonResponse = JsonConvert.DeserializeObject(response);


				objPlazoFijo = new PlazoFijo(jsonResponse.ToString());
            }
            catch (Exception ex)
            {
                data = DataLogInterno?.objLogueo.Get($"Error en {nameof(PlazoFijoNegocio)}", TipoLog.ErrorFuncionalidad);
                DataLogInterno?.SetDataLog(data, LogEventLevel.Error, ex);
                // Rethrown as a plain Exception carrying the original as InnerException.
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // The message id is stamped only when a log context exists, since it comes from
                // that context.
                if (DataLogInterno != null) objPlazoFijo.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                data = DataLogInterno?.objLogueo.Get($"Fin reglas de Negocio del servicio.", TipoLog.ParametrosEntrada);
                DataLogInterno?.SetDataLog(data);
            }

            return objPlazoFijo;
        }
    }
}
