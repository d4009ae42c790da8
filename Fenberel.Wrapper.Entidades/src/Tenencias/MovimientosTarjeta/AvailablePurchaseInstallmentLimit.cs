/*
 * Amount and currency pair; the amount is nullable and starts as null.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta
{
    public class AvailablePurchaseInstallmentLimit
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }
}
