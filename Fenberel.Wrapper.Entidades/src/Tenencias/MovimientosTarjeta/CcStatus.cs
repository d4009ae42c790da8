/*
 * Code and description pair for a card status, both plain strings.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.MovimientosTarjeta
{
    public class CcStatus
    {
        public string code { get; set; }
        public string description { get; set; }
    }
}
