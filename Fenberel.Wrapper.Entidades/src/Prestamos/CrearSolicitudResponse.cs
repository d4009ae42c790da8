/*
 * Envelope for the reply to creating a request, with Errors, Meta and a list of
 * DatumCrearSolicitud. Construction from an Evento maps the event into Errors and sets Meta from a
 * string or a message id. Construction from a string reads the sections named "meta",
 * "dataCrearSolicitud" and "errors".
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos
{
    public class CrearSolicitudResponse
    {
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
        public List<CrearSolicitud.Genericas.Datum.DatumCrearSolicitud> Datum { get; set; }

        public CrearSolicitudResponse() { }

        public CrearSolicitudResponse(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);

            Meta = (Meta)Funciones.ObtenerSeccion(
                meta,
                "meta"
                );
        }

        /// <summary>
        /// The Guid is printed as groups of eight, four, four, four and twelve hex digits joined by
        /// hyphens, and that text becomes messageId.
        /// </summary>
        public CrearSolicitudResponse(Evento evento, System.Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);

            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public CrearSolicitudResponse(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(
                response,
                "meta"
                );

            Datum = (List<CrearSolicitud.Genericas.Datum.DatumCrearSolicitud>)Funciones.ObtenerSeccion(
                response,
                "dataCrearSolicitud"
                );

            Errors = (List<Errors>)Funciones.ObtenerSeccion(
                response,
                "errors"
                );
        }
    }
}
