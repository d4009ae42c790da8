/*
 * Total and minimum payment amounts, both nullable, with one currency string.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    public class PaymentBalance
    {
        public double? total { get; set; }
        public string currency { get; set; }
        public double? minimum { get; set; }
    }
}
