/*
 * Same members as Importe but a separate type, so one cannot be assigned to the other; value is a
 * double.
 */
namespace Fenberel.Wrapper.Entidades.CajaSeguridad.Genericas
{
    public class SaldoActual
    {
        public double value { get; set; }
        public string moneda { get; set; }
        public object organizacion_id_lista { get; set; }
        public object list_id_moneda { get; set; }
    }
}
