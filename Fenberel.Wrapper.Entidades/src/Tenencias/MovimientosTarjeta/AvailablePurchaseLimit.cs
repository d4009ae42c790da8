/*
 * Amount and currency pair whose nullable amount starts as null.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta
{
    public class AvailablePurchaseLimit
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }
}
