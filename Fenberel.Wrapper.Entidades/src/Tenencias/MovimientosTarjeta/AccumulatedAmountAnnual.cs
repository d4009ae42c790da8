/*
 * Pairs a nullable amount with a currency string for Benefit's annual accumulation.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta
{
    public class AccumulatedAmountAnnual
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }
}
