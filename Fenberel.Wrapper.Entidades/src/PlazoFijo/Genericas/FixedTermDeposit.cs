/*
 * One fixed-term deposit. The constructor creates the action, currency and type objects up front,
 * so their code and description can be set without null checks; term defaults to 0 and amount to
 * 0.0.
 */
namespace Fenberel.Wrapper.Entidades.PlazoFijo.Genericas
{
    public class FixedTermDeposit
    {
        public FixedTermDeposit()
        {
            action = new Action();
            currency = new Currency();
            type = new Type();
        }
        public string id { get; set; }
        public double amount { get; set; }
        public Type type { get; set; }
        /// <summary>
        /// end_date is kept as text, and nothing here parses it as a date.
        /// </summary>
        public string end_date { get; set; }
        public int term { get; set; }
        public Action action { get; set; }
        public Currency currency { get; set; }
    }
}
