using System.Net.Http;
using System.Web.Http;
using Fenberel.Core.Domain;
using Fenberel.Core.Helpers;
using Fenberel.Wrapper.Entidades;
using Fenberel.Wrapper.Entidades.Log;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Fenberel.Wrapper.API.Controllers.BUS
{
    /// <summary>
    /// Rebuilds the cached bus header for the current session.
    /// </summary>
    public class SessionController : ControllerGenerica
    {
        [HttpGet]
        public string PreCargarEncabezado()
        {
            // The key PrecargarHeader writes the header under.
            string key = SessionId.Replace("{0}", usuarioCRM.legajo).Replace("_{1}", string.Empty);
            //SI YA EXISTE UN ENCABEZADO CACHEADO LO REMUEVO
            if (Caching.ExisteCache<EncabezadoBusRequest>(key))
                Caching.Remover<EncabezadoBusRequest>(key);

            //PRECARGO LOS DATOS NECESARIOS
            base.PrecargarHeader(string.Empty, false);
            
            // Returns the header now cached under that key, serialized as JSON.
            return JsonConvert.SerializeObject(Caching.Gestionar<EncabezadoBusRequest>(key, new object()));
        }
    }
}
