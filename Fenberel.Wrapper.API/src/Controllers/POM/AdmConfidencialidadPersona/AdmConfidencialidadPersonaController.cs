using Fenberel.Core.Domain;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.CRM;
using Fenberel.Wrapper.Negocio.POM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog.Events;
using System;
using System.Data.SqlClient;
using System.Net.Http;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.POM.AdmConfidencialidadPersona
{
    /// <summary>
    /// Web API endpoint that checks whether a client's data is confidential for the calling
    /// employee. The person id and the employee file number always come from the base controller,
    /// never from the query string.
    /// </summary>
    public class AdmConfidencialidadPersonaController : ControllerGenerica
    {

        private Logueo _logueo;

        private String ServiceName = "STGAdmConfidencialidadPersona";


        public AdmConfidencialidadPersonaController()
        {
            ((Logueo)_loggerServices.objLogueo).setOrigen(OrigenExterno.CRM);
            // The origin is set on the shared log object before it is cached here, so every later
            // log entry from this request is tagged as coming from CRM.
            _logueo = (Logueo)_loggerServices.objLogueo;
        }

        /// <summary>
        /// Metodo que realiza la verificacion de confidencialidad de clientes en el CRM
        /// </summary>
        /// <param name="IdPersona"></param>
        /// <param name="Legajo">Parámetro opcional</param>
        [HttpGet]
        [Route("api/ObtenerAdmConfidencialidadPersona")]
        public object ObtenerAdmConfidencialidadPersona(int IdPersona, string Legajo)
        {
            //Esté parámetro es opcional y no debería enviarse, por lo que siempre se debe asignar el valor obtenido desde la dll.
            IdPersona = string.IsNullOrEmpty(idPersona) ? 0 : System.Convert.ToInt32(idPersona);
            //Esté parámetro es opcional y no debería enviarse, por lo que siempre se debe asignar el valor obtenido desde la dll.
            Legajo = usuarioCRM.legajo;

            //Log Inicio
            _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Inicio {ServiceName}"));

            // Declared dynamic so the JObject can be passed to ValidarResponsePOM and returned
            // without casts.
            dynamic retorno;

            try
            {
                //Asignar valor a HostId.
                _loggerServices.IdHost = IdPersona.ToString();

                //Obtengo el contexto de configuraciones para el servicio(Configuraciones)
                AdmConfidencialidadPersonaNegocio admConfidencialidadPersonaNegocio = new AdmConfidencialidadPersonaNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == ServiceName), _loggerServices);
                
                //Obtiene datos de ip desde cliente servidor.
                var ip = Fenberel.Core.Helpers.Misc.ObtenerIPLocal();

                //Obtener sucursal o centro de costos del usuario
                EncabezadoBusRequest encabezadoBusRequest = new EncabezadoBusRequest();
                encabezadoBusRequest.Origen = new QUATEVOHeaderOrigen();
                encabezadoBusRequest.Origen.OrganizacionInterna = new QUATEVOHeaderOrigenOrganizacionInterna();
                Wrapper.Negocio.CRM.UsuarioNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, Microsoft.Xrm.Sdk.EntityCollection> usuarioNegocio = new Wrapper.Negocio.CRM.UsuarioNegocio<Microsoft.Xrm.Sdk.Query.QueryExpression, Microsoft.Xrm.Sdk.EntityCollection>();
                usuarioNegocio.ObtenerSucursalCentrodeCostos(Legajo, encabezadoBusRequest);
                // This throws if the organization id comes back null or non-numeric. The exception
                // is caught below and the caller gets a No_Esta_Disponible response.
                Int32 idsucuromedio = Int32.Parse(encabezadoBusRequest.Origen.OrganizacionInterna.id);

                String tipoUsuario = encabezadoBusRequest.Origen.OrganizacionInterna.tipo;


                // The type read from the header is always overwritten. Ids above 1000 are treated
                // as cost centers ("CC") and ids of 1000 or less as branches ("SU"). For example,
                // 1001 gives "CC" and 1000 gives "SU".
                if (idsucuromedio > 1000)
                {
                    tipoUsuario = "CC";
                }
                else
                {
                    tipoUsuario = "SU";
                }


                // Strips the domain prefix, backslashes and "L0" to leave the numeric file number.
                // For example, "BGCMZ\L012345" becomes "12345", which parses to 12345. Any other
                // leftover characters make the parse throw. An empty legajo counts as 0, as an
                // empty idPersona does above.
                int legajoInt = string.IsNullOrEmpty(Legajo) ? 0 : Int32.Parse(Legajo.Replace("BGCMZ", "").Replace("\\", "").Replace("L0", ""));

                string jsonResult = JsonConvert.SerializeObject(admConfidencialidadPersonaNegocio.GetAdmConfidencialidadPersona(IdPersona, legajoInt, ip, tipoUsuario, idsucuromedio));
                // Serializing a null result gives the string "null", not a null reference, so that
                // string is also treated as an empty result here.
                if (jsonResult == null || jsonResult == "null")
                {
                    retorno = JObject.Parse(JsonConvert.SerializeObject(new Entidades.AdmConfidencialidadPersona.AdmConfidencialidadPersonaResponse(new Entidades.Evento(Entidades.Enums.TipoEventoEnum.Error_NoEncontrado), new Guid(((Logueo)_loggerServices.objLogueo).MessageId))));
                }
                else
                {
                    retorno = JObject.Parse(jsonResult.ToString());

                    // A response that parses as JSON but fails the POM validation is replaced with
                    // a "not available" event that carries the log MessageId.
                    if (!Fenberel.Wrapper.Entidades.Funciones.ValidarResponsePOM(retorno))
                    {
                        retorno = JObject.Parse(JsonConvert.SerializeObject(
                                new Entidades.AdmConfidencialidadPersona.AdmConfidencialidadPersonaResponse(
                                    new Entidades.Evento(Entidades.Enums.TipoEventoEnum.No_Esta_Disponible),
                                    new Guid(((Logueo)_loggerServices.objLogueo).MessageId)
                                )
                            )
                        );
                    }
                }
            }
            catch (Exception e)
            {
                // Every failure, including parse errors above, is logged and turned into a "not
                // available" response, so this endpoint never returns an HTTP error to the caller.
                _loggerServices.SetDataLog(((Logueo)_loggerServices.objLogueo).Get($"Error en {ServiceName}. Excepción: {e?.ToString()}", TipoLog.errorInterno), LogEventLevel.Error);
                retorno = JObject.Parse(JsonConvert.SerializeObject(
                        new Entidades.AdmConfidencialidadPersona.AdmConfidencialidadPersonaResponse(
                            new Entidades.Evento(Entidades.Enums.TipoEventoEnum.No_Esta_Disponible),
                            new Guid(((Logueo)_loggerServices.objLogueo).MessageId)
                        )
                    )
                );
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
