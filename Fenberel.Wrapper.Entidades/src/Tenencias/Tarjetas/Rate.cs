/*
 * A rate given by currency, period and type strings and a nullable amount.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    public class Rate
    {
        public string currency { get; set; }
        public string period { get; set; }
        public string type { get; set; }
        public double? amount { get; set; }
    }
}
