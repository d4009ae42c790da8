
/*
 * Holds days as a plain object with no fixed shape; it is null until set.
 */
namespace Fenberel.Wrapper.Entidades.InfoRelevante.Genericas
{
    public class Precancelation
    {
        public object days { get; set; }
    }
}
