/*
 * Holds a card's close, due and statement dates as unparsed strings, covering the last, next and
 * following periods plus a single due and close date.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    public class Dates
    {
        public string next_due_date { get; set; }
        public string next_close_date { get; set; }
        public string last_due_date { get; set; }
        public string last_close_date { get; set; }
        public string following_due_date { get; set; }
        public string following_close_date { get; set; }
        public string statement_available_date { get; set; }
        public string due_date { get; set; }
        public string close_date { get; set; }
    }
}
