/*
 * Fetches bank statements and statement PDFs from a remote service whose endpoint is a URL
 * template in the environment configuration, and logs each step through a shared logging context.
 * The statements path fills the template with a date range, calls the base repository's Ejecutar,
 * parses the JSON into an ExtractosBancario, then rebuilds it to keep only statements that carry
 * products. The PDF path downloads raw bytes and returns them Base64-encoded, or returns a
 * technical-error result when the body is a JSON error document. Both paths stamp the logging
 * message id onto the result's Meta in their finally blocks.
 */
using Fenberel.Services;
using Fenberel.Wrapper.Entidades.Tenencias.ExtractosBancarios;
using Microsoft.Xrm.Sdk.Query;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace Fenberel.Wrapper.Negocio.POM
{
    public class ExtractosBancariosNegocio : POMBaseRepository
    {
        /// <summary>
        /// Logging context shared by both public methods; only the two-argument constructor sets
        /// it, and those methods call it without a null check, so callers need that constructor.
        /// </summary>
        Core.Domain.Logueo.DataLogInterno DataLogInterno;

        public ExtractosBancariosNegocio(Core.Domain.ConfiguracionAmbiente configuracion)
        {
            this.Ambiente = configuracion;
        }

        public ExtractosBancariosNegocio(Core.Domain.ConfiguracionAmbiente configuracion, Core.Domain.Logueo.DataLogInterno _DataLogInterno)
        {
            this.Ambiente = configuracion;
            this.DataLogInterno = _DataLogInterno;
        }

        public Wrapper.Entidades.Tenencias.ExtractosBancarios.ExtractosBancario GetExtractos(string token, string FechaDesde, string FechaHasta, Entidades.Enums.ExtractosBancariosRequestTipoEnum Tipo, string Filtros)
        {
            Entidades.Tenencias.ExtractosBancarios.ExtractosBancario eb = new Entidades.Tenencias.ExtractosBancarios.ExtractosBancario();
            // The template uses literal "{0}" and "{1}" markers replaced by plain text
            // substitution, so every occurrence of each marker is filled and the values are not
            // escaped.
            var urlConPeriodo = Ambiente.URL.Replace("{0}",FechaDesde).Replace("{1}",FechaHasta);

            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(urlConPeriodo, TipoLog.Herramienta));
            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                var response = base.Ejecutar(urlConPeriodo, token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(response, TipoLog.Respuesta));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"));

                // Deserializing without a target type yields a JSON token, and ToString turns it
                // back into JSON text for the entity constructor to parse.
                var result = JsonConvert.DeserializeObject(response);
                Entidades.Tenencias.ExtractosBancarios.ExtractosBancario eb2 = new Entidades.Tenencias.ExtractosBancarios.ExtractosBancario(result.ToString());

                eb = this.FiltrarExtractosPorTipo(eb2, Tipo, Filtros);
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ActividadesNegocio).Name}", TipoLog.Error), Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                // Runs on success and before an exception propagates, so the message id is stamped
                // on whichever instance eb holds at that moment.
                eb.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Herramienta));
            }
            return eb;
            
        }

        public Wrapper.Entidades.Tenencias.ExtractosBancarios.ExtractoBancarioPDF GetExtractosPDF(string token, string Code, string Folder)
        {
            Entidades.Tenencias.ExtractosBancarios.ExtractoBancarioPDF respuestaExtractoBancarioPDF = new Entidades.Tenencias.ExtractosBancarios.ExtractoBancarioPDF();
            // Same template as GetExtractos, here filled with the code and folder, e.g.
            // ".../{0}/{1}" with "X1" and "F9" becomes ".../X1/F9".
            var url = Ambiente.URL.Replace("{0}", Code).Replace("{1}", Folder);

            DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(url, TipoLog.Herramienta));
            try
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a ejecutar la invocación al servicio"));
                var response = base.EjecutarDescargaDeArchivo(url, token);
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Finalicé la invocación al servicio"));

                string código64resultado=string.Empty;

                // A true result means the bytes are treated as file content and Base64-encoded; a
                // false result leaves the error JSON text in the out variable, so that text is
                // what gets logged below.
                if(ValidarRespuesta(response,out código64resultado))
                {
                    código64resultado = Convert.ToBase64String(response);
                    respuestaExtractoBancarioPDF = new Entidades.Tenencias.ExtractosBancarios.ExtractoBancarioPDF(código64resultado);

                } else
                {
                    // The error result carries the logging message id parsed as a Guid, so that id
                    // must be in Guid format on this path.
                    respuestaExtractoBancarioPDF = new Entidades.Tenencias.ExtractosBancarios.ExtractoBancarioPDF(new Entidades.Evento(Entidades.Enums.TipoEventoEnum.ErrorTecnico), new Guid(DataLogInterno.objLogueo.MessageId));
                }

                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get(código64resultado, TipoLog.Respuesta));
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Voy a deserializar el response"));
                
            }
            catch (Exception ex)
            {
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get($"Error en {typeof(ActividadesNegocio).Name}", TipoLog.Error), Serilog.Events.LogEventLevel.Error, ex);
                throw new Exception(ex.Message, ex);
            }
            finally
            {
                respuestaExtractoBancarioPDF.Meta.messageId = DataLogInterno.objLogueo.MessageId;
                DataLogInterno.SetDataLog(DataLogInterno.objLogueo.Get("Fin reglas de Negocio del servicio.", TipoLog.Herramienta));
            }


            return respuestaExtractoBancarioPDF;
        }

        /// <summary>
        /// Decodes the bytes as UTF-8 and looks for a non-empty "errors" entry at the JSON root. A
        /// PDF body is not JSON, so parsing throws, the empty catch swallows it and the method
        /// returns true; only a parsable body with a first error returns false.
        /// </summary>
        private bool ValidarRespuesta(byte[] responseData, out string response)
        {
            bool result=true;
            response = string.Empty;

            try
            {
                var r = Encoding.UTF8.GetString(responseData);

                //si la respuesta si es un error, la validacion cumple condicion de haber data y se puede convertir a byte[]
                var data = JObject.Parse(r)["errors"];
                if (data != null && data[0] != null)
                {
                    result = false;
                    response = r.ToString();
                }
                   
            }
            catch (Exception)
            {

            }

            return result;
        }
        #region Funciones Internas
        /// <summary>
        /// Builds a fresh result that shares the source's Meta and Errors objects and copies only
        /// the bar code, date, folder, form code and products of each kept statement.
        /// </summary>
        private ExtractosBancario FiltrarExtractosPorTipo(ExtractosBancario extractosBancario, Entidades.Enums.ExtractosBancariosRequestTipoEnum Tipo, string Filtros)
        {
            Wrapper.Entidades.Tenencias.ExtractosBancarios.ExtractosBancario result = new Wrapper.Entidades.Tenencias.ExtractosBancarios.ExtractosBancario();
            result.Datum = new DatumExtractosBancario();
            result.Datum.statement = new List<Statement>();
            result.Meta = extractosBancario.Meta;
            result.Errors = extractosBancario.Errors;

            var conProductos = extractosBancario.Datum.statement.FindAll(s => s.products != null);

            foreach (var item in conProductos)
            {
                var products = item.products;
                if (products != null)
                {
                    // A statement is kept only when its product list is non-null and non-empty: of
                    // three statements with null, empty and two-item lists, only the last is
                    // copied.
                    if (products.Count > 0)//Son cuentas bancarias
                    {
                       var st = new Statement();
                        st.products = products;
                        st.bar_code = item.bar_code;
                        st.date = item.date;
                        st.folder = item.folder;
                        st.form_code = item.form_code;
                        result.Datum.statement.Add(st);
                    }
                }
            }

            return result;
        }
        #endregion
    }
}
