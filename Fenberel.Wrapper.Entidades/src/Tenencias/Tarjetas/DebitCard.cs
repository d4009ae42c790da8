/*
 * Describes one debit card with its basic data, online and offline buy and extraction limits,
 * purchase totals and product codes.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    using System.Collections.Generic;

    public class DebitCard
    {
        /// <summary>
        /// The nested objects and the totals list are created up front, while the four limit values
        /// stay null until set.
        /// </summary>
        public DebitCard()
        {
            card_basic = new CardBasic();
            purchase_total = new List<PurchaseTotal>();
            product = new Product();
        }

        public CardBasic card_basic { get; set; }
        public double? buy_limit_online { get; set; }
        public double? buy_limit_offline { get; set; }
        public double? extraction_limit_online { get; set; }
        public double? extraction_limit_offline { get; set; }
        public List<PurchaseTotal> purchase_total { get; set; }
        public string provider { get; set; }
        public string subproduct { get; set; }
        public Product product { get; set; }
    }
}
