/*
 * Same members and constructor as DatumPlazoFijo, but in the Genericas namespace: only
 * fixed_term_deposits starts as an empty list, and the other three lists start null.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.PlazoFijo.Genericas
{
    public class PlazoFijoData
    {
        public PlazoFijoData()
        {
            fixed_term_deposits = new List<FixedTermDeposit>();
        }
        public List<FixedTermDeposit> fixed_term_deposits { get; set; }
        public List<object> bonds { get; set; }
        public List<object> primary_tenders { get; set; }
        public List<object> common_investment_funds { get; set; }
    }
}
