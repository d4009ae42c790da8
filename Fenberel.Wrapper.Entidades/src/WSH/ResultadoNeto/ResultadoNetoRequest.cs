/*
 * Request keyed by PARTY_ID, with MIS_YEAR and MIS_MONTH passed as strings.
 */
namespace Fenberel.Wrapper.Entidades.WSH.ResultadoNeto
{
    public class ResultadoNetoRequest
    {
        public string PARTY_ID { get; set; }
        public string MIS_YEAR { get; set; }
        public string MIS_MONTH { get; set; }
    }
}
