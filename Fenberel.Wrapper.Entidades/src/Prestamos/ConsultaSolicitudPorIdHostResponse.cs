/*
 * Wraps the reply to a request lookup by IdHost. Whichever constructor runs fills Errors, Meta and
 * a list of DatumConsultaSolicitudPorIdHost, and the parameterless one leaves all three null.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos
{
    public class ConsultaSolicitudPorIdHostResponse
    {
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
        public List<Prestamos.ConsultaSolicitudPorIdHost.Genericas.Datum.DatumConsultaSolicitudPorIdHost> Datum { get; set; }

        public ConsultaSolicitudPorIdHostResponse() { }

        /// <summary>
        /// The meta string is searched for its "meta" section in the same way as a full response,
        /// and Datum stays null.
        /// </summary>
        public ConsultaSolicitudPorIdHostResponse(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);

            Meta = (Meta)Funciones.ObtenerSeccion(
                meta,
                "meta"
                );
        }

        public ConsultaSolicitudPorIdHostResponse(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);

            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        /// <summary>
        /// Sections are read in the order meta, data, errors. None depends on another, so all three
        /// are read even when errors are present.
        /// </summary>
        public ConsultaSolicitudPorIdHostResponse(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(
                response,
                "meta"
                );

            Datum = (List<Prestamos.ConsultaSolicitudPorIdHost.Genericas.Datum.DatumConsultaSolicitudPorIdHost>)Funciones.ObtenerSeccion(
                response,
                "dataConsultaSolicitudPorIdHost"
                );

            Errors = (List<Errors>)Funciones.ObtenerSeccion(
                response,
                "errors"
                );
        }
    }
}
