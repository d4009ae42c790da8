
/*
 * Nullable usd and eur sale prices, null until set, in the same shape as PurchasePrice.
 */
namespace Fenberel.Wrapper.Entidades.InfoRelevante.Genericas
{
    public class SalePrice
    {
        public double? usd { get; set; }
        public double? eur { get; set; }
    }
}
