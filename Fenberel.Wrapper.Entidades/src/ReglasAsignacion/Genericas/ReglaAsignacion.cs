/*
 * Pairs a Microsoft.Xrm.Sdk Entity holding a rule with an int puntaje, which starts at 0 because
 * the constructor stores only the entity.
 */
using Microsoft.Xrm.Sdk;

namespace Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas
{
    public class ReglaAsignacion
    {
        public Entity regla { get; set; }
        public int puntaje { get; set; }

        public ReglaAsignacion(Entity _regla)
        {
            this.regla = _regla;
        }
    }
}
