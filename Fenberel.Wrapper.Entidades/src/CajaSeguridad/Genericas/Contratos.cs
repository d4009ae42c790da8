/*
 * Wraps a list of Contrato under the name contrato; the constructor starts it empty rather than
 * null.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.CajaSeguridad.Genericas
{
    public class Contratos
    {
        public Contratos()
        {
            contrato = new List<Contrato>();
        }
        public List<Contrato> contrato { get; set; }
    }
}
