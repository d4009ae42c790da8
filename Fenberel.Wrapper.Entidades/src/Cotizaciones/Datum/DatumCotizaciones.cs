/*
 * One quote entry whose constructor creates rate, purchase_price and sale_price empty, so all
 * three start non-null. Here rate is Cotizaciones.Rate with plain doubles, and uva defaults to 0.
 */
using Fenberel.Wrapper.Entidades.InfoRelevante.Genericas;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.Cotizaciones.Datum
{
    public class DatumCotizaciones
    {
        public DatumCotizaciones()
        {
            rate = new Rate();
            purchase_price = new InfoRelevante.Genericas.PurchasePrice();
            sale_price = new InfoRelevante.Genericas.SalePrice();
        }
        public Rate rate { get; set; }
        public double uva { get; set; }
        public PurchasePrice purchase_price { get; set; }
        public SalePrice sale_price { get; set; }
    }
}
