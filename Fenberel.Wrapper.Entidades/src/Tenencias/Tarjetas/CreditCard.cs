/*
 * Describes one credit card with its basic data, dates, statement, product, limits and rates;
 * DatumTarjetas holds lists of these.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    using Fenberel.Wrapper.Entidades.Enums;
    using Fenberel.Wrapper.Entidades.Tenencias;
    using System.Collections.Generic;

    public class CreditCard
    {
        /// <summary>
        /// Every nested object and list is created here except payment_method, which stays null
        /// until assigned. It is therefore the one member that needs a null check on a new card.
        /// </summary>
        public CreditCard()
        {
            card_basic = new CardBasic();
            dates = new Dates();
            statement = new Statement();
            notifications = new List<object>();
            product = new Product();
            limits = new Limits();
            rates = new List<Rate>();
        }

        public CardBasic card_basic { get; set; }
        public string provider { get; set; }
        public string subproduct { get; set; }
        public string card_owner_name { get; set; }
        public Dates dates { get; set; }
        public Statement statement { get; set; }
        public List<object> notifications { get; set; }
        public PaymentMethod payment_method { get; set; }
        public string provider_credit_account_number { get; set; }
        public Product product { get; set; }
        public Limits limits { get; set; }
        public List<Rate> rates { get; set; }
        public string AffinityGroup { get; set; }
        public string current_account_group { get; set; }
    }
}
