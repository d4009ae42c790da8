/*
 * Request envelope for a person modification: Accion, Seccion and TipoPersona are strings, and
 * Request is typed object, so it can carry either root shape.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Request
{
    public class ModificacionPersonasRequest
    {
        public string Accion { get; set; }
        public string Seccion { get; set; }
        public string TipoPersona { get; set; }
        public object Request { get; set;}
    }
}
