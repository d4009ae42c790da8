/*
 * Code and description pair held by FixedTermDeposit.currency.
 */
namespace Fenberel.Wrapper.Entidades.PlazoFijo.Genericas
{
    public class Currency
    {
        public string code { get; set; }
        public string description { get; set; }
    }
}
