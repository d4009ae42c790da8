/*
 * Holds the idPersona and legajo strings, plus a nested RequestCambiarEstado with IdSolicitud and
 * Estado. Outside this class the nested type is written CambiarEstadoRequest.RequestCambiarEstado.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.CambiarEstado.Genericas.Request
{
    public class CambiarEstadoRequest
    {
        public string idPersona { get; set; }
        public string legajo { get; set; }
        public RequestCambiarEstado requestCambiarEstado { get; set; }

        public class RequestCambiarEstado
        {
            public string IdSolicitud { get; set; }
            public string Estado { get; set; }
        }
    }
}
