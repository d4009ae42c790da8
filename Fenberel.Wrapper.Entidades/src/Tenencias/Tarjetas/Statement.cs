/*
 * Holds a card statement's payment balances, status and purchase totals.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    using System.Collections.Generic;

    public class Statement
    {
        /// <summary>
        /// Both lists and the status object are non-null on a new instance.
        /// </summary>
        public Statement()
        {
            payment_balance = new List<PaymentBalance>();
            cc_status = new CcStatus();
            purchase_total = new List<PurchaseTotal>();
        }

        public List<PaymentBalance> payment_balance { get; set; }
        public CcStatus cc_status { get; set; }
        public List<PurchaseTotal> purchase_total { get; set; }
    }
}
