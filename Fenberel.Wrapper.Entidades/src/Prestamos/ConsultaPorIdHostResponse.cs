/*
 * Reply envelope for a lookup by IdHost, with Errors, Meta and a list of DatumConsultaPorIdHost.
 * The Evento constructors fill Errors and a Meta but leave Datum null, while the string
 * constructor reads all three sections from one response text.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos
{
    public class ConsultaPorIdHostResponse
    {
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
        public List<ConsultaPorIdHost.Genericas.Datum.DatumConsultaPorIdHost> Datum { get; set; }

        public ConsultaPorIdHostResponse() { }

        public ConsultaPorIdHostResponse(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);

            Meta = (Meta)Funciones.ObtenerSeccion(
                meta,
                "meta"
                );
        }

        public ConsultaPorIdHostResponse(Evento evento, System.Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);

            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        /// <summary>
        /// Each section is cast without a check: a null result stays null, and an object of another
        /// type makes the cast throw InvalidCastException.
        /// </summary>
        public ConsultaPorIdHostResponse(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(
                response,
                "meta"
                );

            Datum = (List<ConsultaPorIdHost.Genericas.Datum.DatumConsultaPorIdHost>)Funciones.ObtenerSeccion(
                response,
                "dataConsultaPorIdHost"
                );

            Errors = (List<Errors>)Funciones.ObtenerSeccion(
                response,
                "errors"
                );
        }
    }
}
