/*
 * Body for creating a solicitud: idPersona and legajo, plus a SolicitudRequest with an offer id
 * and its lines. Linea resolves to CrearSolicitud.Genericas.Linea because the Request namespace is
 * nested inside that one.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.CrearSolicitud.Genericas.Request
{
    public class CrearSolicitudRequest
    {
        public string idPersona { get; set; }
        public string legajo { get; set; }
        public SolicitudRequest solicitudRequest { get; set; }
    }
    public class SolicitudRequest
    {
        public string IdOferta { get; set; }
        public List<Linea> Lineas { get; set; }
    }

}
