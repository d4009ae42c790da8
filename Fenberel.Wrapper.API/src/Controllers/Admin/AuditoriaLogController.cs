/*
 * Exposes three audit endpoints that record account, person-lookup and person-search events
 * through AuditoriaLogNegocio. Each action creates an AuditoriaResponse with a new Guid and fills
 * the request with values held by the inherited ControllerGenerica state, such as idPersona,
 * guidPersona and the CRM user. It then sets a DataLog category on the shared external logger and
 * calls the business layer. Any exception inside the try block becomes an error response carrying
 * the exception message. In the finally block the response is serialised and parsed back into a
 * JObject, so the caller always gets a JSON object from that point on.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Core.Domain.Logueo.Auditoria;
using Fenberel.Wrapper.API.Controllers;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Auditoria;
using Fenberel.Wrapper.Negocio;
using Microsoft.Xrm.Sdk;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Web.Http;
using System.Web.Http.Results;
using PersonaFisica = Fenberel.Wrapper.Entidades.Auditoria.PersonaFisica;
using PersonaJuridica = Fenberel.Wrapper.Entidades.Auditoria.PersonaJuridica;


namespace Fenberel.Wrapper.API.Controllers.Admin
{
    public class AuditoriaLogController : ControllerGenerica
    {
        public AuditoriaLogController()
        {
            // The external logger writes to the Dynatrace output; each action replaces its dataLog
            // with its own category before use.
            _loggerExternoServices = new DataLogExterno(SeriLogFileOutput.Dynatrace);
        }

        [HttpPost()]
        [Route("api/Auditoria/AuditoriaCuentaLog")]
        public dynamic AuditoriaCuentaLog([FromBody] LogDataProducto dataProducto)
        {
            AuditoriaResponse auditoriaResponse = new AuditoriaResponse("AuditoriaCuentaLog", Guid.NewGuid());

            // The id sent by the client is overwritten with the controller's idPersona, and this
            // happens before the try block.
            dataProducto.IdPersona = idPersona; //Seteo el id Persona

            // Placeholder only; the finally block always replaces it.
            dynamic res = "{}";

            try
            {
                _loggerExternoServices.dataLog = new DataLog("CUENTA");
                string _servicio = "";
                // A value such as "ABCDEFGHIJKL" becomes "ABCDEFGHI JKL 1". A non-empty value
                // shorter than 9 characters makes Substring throw, which ends up as an error
                // response. A null, empty or "null" value leaves _servicio empty.
                if (dataProducto.Servicio != null && dataProducto.Servicio != "" && dataProducto.Servicio != "null")
                {
                    _servicio = dataProducto.Servicio.Substring(0, 9) + " " + dataProducto.Servicio.Substring(9, dataProducto.Servicio.Length - 9) + " 1";
                }

                var auditoriaLogN = new AuditoriaLogNegocio(ConfiguracionAmbiente.Find(a => a.Nombre == _servicio), _loggerExternoServices);

                string userDomain = string.Empty;
                // Only the part before '?' is kept; the action path is removed from it below to
                // give the base URL passed to CuentaLog.
                string[] splitAbsolutUri = System.Web.HttpContext.Current.Request.Url.AbsoluteUri.Split('?');

                // userDomain stays empty when no valid CRM user is found or the user has no domain
                // name.
                string guid = Entidades.Funciones.ObtenerIdUsuarioCRM(System.Web.HttpContext.Current.Request.Headers);
                UsuarioCRM userCRM = ObtenerUsuarioValidoEnCRM(guid);
                if (userCRM != null)
                    if (userCRM.domainname != null)
                        userDomain = userCRM.domainname;

                auditoriaLogN.CuentaLog(
                    dataProducto.IdPersona,
                    dataProducto.NroProducto,
                    dataProducto.TipoCuenta,
                    userDomain,
                    Core.Helpers.Misc.ObtenerIPLocal(),
                    dataProducto.Movil,
                    splitAbsolutUri[0].Replace("/Auditoria/AuditoriaCuentaLog", ""),
                    guid,
                    dataProducto.Accion
                );

                auditoriaResponse.setExitoso();

            }
            catch (Exception ex)
            {
                auditoriaResponse.setError(ex.Message);
            }
            finally
            {
                // The round trip through JSON text turns the response object into a JObject for
                // the dynamic return value.
                var tst = JsonConvert.SerializeObject(auditoriaResponse);
                res = JObject.Parse(tst.ToString());
            }

            return res;
        }

        [Route("api/Auditoria/AuditoriaPersonaLog")]
        public dynamic AuditoriaPersonaLog([FromBody] LogDataConsultaPersona logDataConsultaPersona)
        {
            AuditoriaResponse auditoriaResponse = new AuditoriaResponse("AuditoriaPersonaLog", Guid.NewGuid());
            dynamic res = "{}";

            try
            {

                // PERSONA is turned back into JSON text and then deserialised into the concrete
                // type chosen by TIPOPERSONA. Any value other than exactly "FISICA" is treated as
                // a legal entity.
                string persona = logDataConsultaPersona.PERSONA.ToString();

                if (logDataConsultaPersona.TIPOPERSONA == "FISICA")
                {
                    var tipoPersona = JsonConvert.DeserializeObject(persona, typeof(Entidades.Auditoria.PersonaFisica));

                    var personaFisica = (PersonaFisica)tipoPersona;
                    // Whatever GUID and HOSTID the client sent are overwritten with the
                    // controller's own identifiers.
                    personaFisica.GUID = guidPersona.ToString();
                    personaFisica.HOSTID = idPersona;
                    logDataConsultaPersona.PERSONA = personaFisica;
                }
                else
                {
                    var tipoPersona = JsonConvert.DeserializeObject(persona, typeof(Entidades.Auditoria.PersonaJuridica));

                    var personaFisica = (PersonaJuridica)tipoPersona;
                    personaFisica.GUID = guidPersona.ToString();
                    personaFisica.HOSTID = idPersona;
                    logDataConsultaPersona.PERSONA = personaFisica;
                }

                // TIPOPERSONA doubles as the log category, so the branch above and the category
                // always match.
                _loggerExternoServices.dataLog = new DataLog(logDataConsultaPersona.TIPOPERSONA);
                // The internal logger is pointed at the "Services BFF" environment before it is
                // handed to the business layer.
                _loggerServices.SetData(ConfiguracionAmbiente.Find(a => a.Nombre == "Services BFF"), "", "Inicio de AuditoriaPersonaLog");

                var auditoriaLogN = new AuditoriaLogNegocio(_loggerExternoServices, _loggerServices);
                auditoriaLogN.ConsultaPersona(logDataConsultaPersona);

                auditoriaResponse.setExitoso();

            }
            catch (Exception ex)
            {
                auditoriaResponse.setError(ex.Message);
            }
            finally
            {
                var tst = JsonConvert.SerializeObject(auditoriaResponse);
                res = JObject.Parse(tst.ToString());
            }

            return res;
        }


        [Route("api/Auditoria/AuditoriaBusquedasLog")]
        public dynamic AuditoriaBusquedasLog([FromBody] LogDataBusquedaPersonas logDataBusquedaPersonas)
        {
            AuditoriaResponse auditoriaResponse = new AuditoriaResponse("AuditoriaBusquedasLog", Guid.NewGuid());
            dynamic res = "{}";

            try
            {
                // This needs usuarioCRM and HEADER to be non-null; otherwise the exception is
                // caught and returned as an error response.
                logDataBusquedaPersonas.HEADER.GUIDUSUARIO = usuarioCRM.systemuserid.ToString();
                logDataBusquedaPersonas.IDCLIENTE = idPersona;
                _loggerExternoServices.dataLog = new DataLog("BUSQUEDA");
                _loggerServices.SetData(ConfiguracionAmbiente.Find(a => a.Nombre == "Services BFF"), "", "Inicio de AuditoriaBusquedasLog");


                var auditoriaLogN = new AuditoriaLogNegocio(_loggerExternoServices, _loggerServices);
                // The search payload goes to the same ConsultaPersona call name used by the
                // person-lookup action.
                auditoriaLogN.ConsultaPersona(logDataBusquedaPersonas);

                auditoriaResponse.setExitoso();

            }
            catch (Exception ex)
            {
                auditoriaResponse.setError(ex.Message);
            }
            finally
            {
                var tst = JsonConvert.SerializeObject(auditoriaResponse);
                res = JObject.Parse(tst.ToString());
            }

            return res;
        }
    }
}
