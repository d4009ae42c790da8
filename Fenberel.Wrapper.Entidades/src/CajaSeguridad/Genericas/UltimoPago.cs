/*
 * Period and date are both unvalidated strings, null until set.
 */
namespace Fenberel.Wrapper.Entidades.CajaSeguridad.Genericas
{
    public class UltimoPago
    {
        public string periodo { get; set; }
        public string fecha { get; set; }
    }
}
