/*
 * Answers GET api/Test with the same fixed string for any IdPersona value; the action itself calls
 * no business or logging code.
 */
using Fenberel.Core.Domain;
using System.Net.Http;
using System.Web.Http;

namespace Fenberel.Wrapper.API.Controllers.POM
{
    public class TestController : ControllerGenerica
    {


        public TestController()
            : base()
        {


        }


        [HttpGet, Route("api/Test")]
        public dynamic Test(string IdPersona)
        {
            return "Hola Bruno";
        }
    }
}
