/*
 * Code and description pair for a card status, kept as strings.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    public class CcStatus
    {
        public string code { get; set; }
        public string description { get; set; }
    }
}
