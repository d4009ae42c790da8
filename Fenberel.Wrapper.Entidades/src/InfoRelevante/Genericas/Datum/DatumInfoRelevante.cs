/*
 * One InfoRelevante entry. The constructor creates rate, purchase_price and sale_price empty, so
 * they start non-null. uva is nullable and stays null when no value is set.
 */
using Fenberel.Wrapper.Entidades.InfoRelevante.Genericas;

namespace Fenberel.Wrapper.Entidades.InfoRelevante.Genericas.Datum
{
    public class DatumInfoRelevante
    {
        public DatumInfoRelevante()
        {
            rate = new Rate();
            purchase_price = new PurchasePrice();
            sale_price = new SalePrice();
        }
        public Rate rate { get; set; }
        public double? uva { get; set; }
        public PurchasePrice purchase_price { get; set; }
        public SalePrice sale_price { get; set; }

    }
}
