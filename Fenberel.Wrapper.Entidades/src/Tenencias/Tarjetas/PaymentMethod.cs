/*
 * Code and description pair for a card's payment method, as strings.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    public class PaymentMethod
    {
        public string code { get; set; }
        public string description { get; set; }
    }
}
