/*
 * Holds a card's purchase and installment limits and their available counterparts, each kept as a
 * list of amount and currency pairs.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    using System.Collections.Generic;

    public class Limits
    {
        /// <summary>
        /// All four lists start empty, so a new instance can be enumerated without null checks.
        /// </summary>
        public Limits()
        {
            purchase_limit = new List<PurchaseLimit>();
            purchase_installment_limit = new List<PurchaseInstallmentLimit>();
            available_purchase_limit = new List<AvailablePurchaseLimit>();
            available_purchase_installment_limit = new List<AvailablePurchaseInstallmentLimit>();
        }

        public List<PurchaseLimit> purchase_limit { get; set; }
        public List<PurchaseInstallmentLimit> purchase_installment_limit { get; set; }
        public List<AvailablePurchaseLimit> available_purchase_limit { get; set; }
        public List<AvailablePurchaseInstallmentLimit> available_purchase_installment_limit { get; set; }
    }
}
