/*
 * Input for the assignment rules: the Persona plus a debeEjecutarReglasAsignacion flag, which is
 * false unless set.
 */
namespace Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas.Request
{
    public class ReglasAsignacionRequest
    {
        public Persona persona { get; set; }
        public bool debeEjecutarReglasAsignacion { get; set; }

        public ReglasAsignacionRequest() { }
    }
}
