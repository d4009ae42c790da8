/*
 * Holds plazo fijo data grouped by product kind. The constructor creates only fixed_term_deposits,
 * so that list starts empty while bonds, primary_tenders and common_investment_funds stay null
 * until assigned.
 */
using Fenberel.Wrapper.Entidades.PlazoFijo.Genericas;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.PlazoFijo.Datum
{
    public class DatumPlazoFijo
    {
        public DatumPlazoFijo()
        {
            fixed_term_deposits = new List<FixedTermDeposit>();
        }
        public List<FixedTermDeposit> fixed_term_deposits { get; set; }
        public List<object> bonds { get; set; }
        public List<object> primary_tenders { get; set; }
        public List<object> common_investment_funds { get; set; }
    }
}
