/*
 * Request carrying only a PARTY_ID string.
 */
namespace Fenberel.Wrapper.Entidades.WSH.CobrosYPagos
{
    public class CobrosYPagosRequest
    {
        public string PARTY_ID { get; set; }
    }
}
