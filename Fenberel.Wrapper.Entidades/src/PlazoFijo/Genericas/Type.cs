/*
 * Code and description pair held by FixedTermDeposit.type; inside this namespace this class is
 * chosen over System.Type.
 */
namespace Fenberel.Wrapper.Entidades.PlazoFijo.Genericas
{
    public class Type
    {
        public string code { get; set; }
        public string description { get; set; }
    }
}
