/*
 * The amount is a double, so decimal fractions such as 0.1 are not exact; the currency is text.
 */
namespace Fenberel.Wrapper.Entidades.CajaSeguridad.Genericas
{
    public class Importe
    {
        public double value { get; set; }
        public string moneda { get; set; }
        public object organizacion_id_lista { get; set; }
        public object list_id_moneda { get; set; }
    }
}
