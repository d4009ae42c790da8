/*
 * Holds the last and next close and due dates as raw strings; nothing here parses or validates
 * them.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta
{
    public class Dates
    {
        public string last_close_date { get; set; }
        public string last_due_date { get; set; }
        public string next_close_date { get; set; }
        public string next_due_date { get; set; }
    }
}
