/*
 * Has no members, so it carries no data from the section it is read into.
 */
namespace Fenberel.Wrapper.Entidades.Token.Genericas
{
    public class DatumTokenResponseError
    {
        public DatumTokenResponseError()
        {
        }
    }
}
