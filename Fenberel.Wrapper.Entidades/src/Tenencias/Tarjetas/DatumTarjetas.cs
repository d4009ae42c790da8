/*
 * Groups credit and debit cards; a new instance has empty lists rather than null.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    using System.Collections.Generic;

    public class DatumTarjetas
    {
        public DatumTarjetas()
        {
            credit_cards = new List<CreditCard>();
            debit_cards = new List<DebitCard>();
        }

        public List<CreditCard> credit_cards { get; set; }
        public List<DebitCard> debit_cards { get; set; }
    }
}
