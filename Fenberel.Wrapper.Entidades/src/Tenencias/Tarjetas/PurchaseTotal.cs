/*
 * Amount and currency pair; the nullable amount starts as null.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    public class PurchaseTotal
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }
}
