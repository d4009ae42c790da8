/*
 * Groups a credit card's holder, owner and number strings with its movements and movement totals.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta
{
    using System.Collections.Generic;

    public class CreditCard
    {
        /// <summary>
        /// Both lists start empty rather than null, so a new card can be enumerated or appended to
        /// directly.
        /// </summary>
        public CreditCard()
        {
            movements = new List<MovementCards>();
            movements_total = new List<MovementsTotal>();
        }

        public string type { get; set; }
        public string card_holder_name { get; set; }
        public string card_number { get; set; }
        public string card_owner_name { get; set; }
        public string subproduct { get; set; }
        public List<MovementsTotal> movements_total { get; set; }
        public List<MovementCards> movements { get; set; }
        public string card_id_pom { get; set; }
    }
}
