/*
 * Amount and currency pair; the amount is nullable and starts as null.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    public class PurchaseInstallmentLimit
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }
}
