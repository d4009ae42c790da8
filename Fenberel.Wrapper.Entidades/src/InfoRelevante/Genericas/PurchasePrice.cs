/*
 * Nullable usd and eur purchase prices; each stays null when not set.
 */
namespace Fenberel.Wrapper.Entidades.InfoRelevante.Genericas
{
    public class PurchasePrice
    {
        public double? usd { get; set; }
        public double? eur { get; set; }
    }
}
