/*
 * Code and description pair held by FixedTermDeposit.action; inside this namespace this class is
 * chosen over System.Action.
 */
namespace Fenberel.Wrapper.Entidades.PlazoFijo.Genericas
{
    public class Action
    {
        public string code { get; set; }
        public string description { get; set; }
    }
}
