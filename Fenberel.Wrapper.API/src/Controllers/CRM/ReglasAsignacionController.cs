/*
 * Exposes a POST endpoint that assigns a position to a person and writes logs through an external
 * logger bound to the ReglasDeAsignacion output. The request's person and its
 * debeEjecutarReglasAsignacion flag go to EntidadReglasAsignacionNegocio, and the response is
 * returned as a JObject.
 */
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Fenberel.Core.Domain.Logueo;
using Fenberel.Wrapper.Entidades.Log;
using Fenberel.Wrapper.Negocio.CRM;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fenberel.Wrapper.API.Controllers.CRM
{
    public class ReglasAsignacionController : ControllerGenerica
    {

        public ReglasAsignacionController()
        {
            
            _loggerExternoServices = new DataLogExterno(SeriLogFileOutput.ReglasDeAsignacion);
        }

        [HttpPost]
        [Route("api/ReglasAsignacion/AsignarPuesto")]
        public object AsignarPuestoPersona([FromBody] Entidades.ReglasAsignacion.Genericas.Request.ReglasAsignacionRequest request)
        {
            // The person's idHost is overwritten with idPersona, so any value in the body is
            // ignored.
            request.persona.idHost = idPersona;
            // Each request gets a fresh log entry with a new Guid and the BGP origin.
            EntidadReglasAsignacionNegocio personaNegocio = new EntidadReglasAsignacionNegocio(_loggerExternoServices, new Entidades.Log.Logueo(Guid.NewGuid(), OrigenExterno.BGP));
            Entidades.ReglasAsignacion.Genericas.Response.ReglasAsignacionResponse response = personaNegocio.AsignarPuesto(request.persona, request.debeEjecutarReglasAsignacion);
            return Newtonsoft.Json.Linq.JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(response));
        }
    }
}
