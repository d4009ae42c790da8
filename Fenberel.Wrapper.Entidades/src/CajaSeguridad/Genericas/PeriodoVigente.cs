/*
 * The constructor creates importe, so it is not null after construction; the due date is text.
 */
namespace Fenberel.Wrapper.Entidades.CajaSeguridad.Genericas
{
    public class PeriodoVigente
    {
        public PeriodoVigente()
        {
            importe = new Importe();
        }
        public string fecha_vencimiento { get; set; }
        public Importe importe { get; set; }
    }
}
