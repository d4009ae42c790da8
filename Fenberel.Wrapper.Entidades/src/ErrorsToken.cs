/*
 * Holds one error entry of a token response; TokenResponseError reads a list of these from its
 * errorsToken section. Only code and message are typed strings, the rest are plain object values.
 */
namespace Fenberel.Wrapper.Entidades
{
    public class ErrorsToken
    {
        public ErrorsToken()
        {

        }

        public string code { get; set; }
        public object status_code { get; set; }
        public string message { get; set; }
        public object lang { get; set; }
        public object description { get; set; }
        public object title { get; set; }
        public object code_backend { get; set; }
        public object code_internal { get; set; }
        public object error_type { get; set; }
    }

}
