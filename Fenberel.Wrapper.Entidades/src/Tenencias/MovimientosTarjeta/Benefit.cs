/*
 * Describes a benefit with a from and to range kept as plain strings and two accumulated amounts.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta
{
    public class Benefit
    {
        /// <summary>
        /// Both amount objects are created up front, so a new Benefit can be read without null
        /// checks on them.
        /// </summary>
        public Benefit()
        {
            accumulated_amount_annual = new AccumulatedAmountAnnual();
            accumulative_amount_monthly = new AccumulativeAmountMonthly();
        }

        public string from { get; set; }
        public string to { get; set; }
        public AccumulatedAmountAnnual accumulated_amount_annual { get; set; }
        public AccumulativeAmountMonthly accumulative_amount_monthly { get; set; }
        public string description { get; set; }
    }
}
