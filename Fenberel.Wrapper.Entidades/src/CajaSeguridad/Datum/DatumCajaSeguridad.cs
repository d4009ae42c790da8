/*
 * One data entry of the reply, wrapping a single Contratos value that is null until set.
 */
using Fenberel.Wrapper.Entidades.CajaSeguridad.Genericas;

namespace Fenberel.Wrapper.Entidades.CajaSeguridad.Datum
{
    public class DatumCajaSeguridad
    {
        public DatumCajaSeguridad()
        {
        }
        public Contratos contratos { get; set; }
    }
}
