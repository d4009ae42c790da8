/*
 * Name, type and value strings, the same shape as AdditionalData.
 */
namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas
{
    public class CustomerVariable
    {
        public string name { get; set; }
        public string type { get; set; }
        public string value { get; set; }
    }
}
