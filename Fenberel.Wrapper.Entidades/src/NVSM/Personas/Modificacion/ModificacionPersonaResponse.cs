/*
 * Wraps the outcome of a person modification: ModificacionPersona holds either a Fisica or a
 * Juridica root, next to an error list and a ResultadoPersona. Each constructor fills a different
 * subset of the properties, so which of them are null depends on the constructor used.
 */
using Fenberel.Wrapper.Entidades.BUS.Personas;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Fisica;
using Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Juridica;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion
{
    public class ModificacionPersonaResponse
    {
        public ModificacionPersonaResponse(string tipo)
        {
            // Only the exact, case-sensitive "FISICA" selects the Fisica shape; any other value,
            // including null or "fisica", yields a Juridica object.
            if (tipo == "FISICA")
                ModificacionPersona = new ModificacionPersonaFisica();
            else
                ModificacionPersona = new ModificacionPersonaJuridica();

            Resultado = new ResultadoPersona();
        }
        public ModificacionPersonaResponse(string tipo, string response)
        {
            if (tipo == "FISICA")
                ModificacionPersona = (ModificacionPersonaFisica)Funciones.ObtenerSeccion(response, "replicaNVModificacionFisica");
            else
                ModificacionPersona = (ModificacionPersonaJuridica)Funciones.ObtenerSeccion(response, "replicaNVModificacionJuridica");
        }

        public ModificacionPersonaResponse(Evento evento)
        {
            // Only Errors is set; ModificacionPersona and Resultado stay null.
            Errors = Funciones.MappearError(evento);
        }


        /// <summary>
        /// Typed object, so callers must test for ModificacionPersonaFisica or
        /// ModificacionPersonaJuridica before reading any fields.
        /// </summary>
        public object ModificacionPersona { get; set; }
        public List<Errors> Errors { get; set; }
        public ResultadoPersona Resultado { get; set; }    
    }
}
