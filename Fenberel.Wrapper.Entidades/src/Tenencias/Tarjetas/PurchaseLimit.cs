/*
 * Amount and currency pair whose nullable amount starts as null.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    public class PurchaseLimit
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }
}
