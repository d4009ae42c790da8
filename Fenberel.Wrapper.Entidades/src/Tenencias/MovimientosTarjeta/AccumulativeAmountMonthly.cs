/*
 * Pairs a nullable amount with a currency string for Benefit's monthly accumulation.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta
{
    public class AccumulativeAmountMonthly
    {
        public double? amount { get; set; }
        public string currency { get; set; }
    }
}
