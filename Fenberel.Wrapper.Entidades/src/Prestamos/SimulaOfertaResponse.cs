using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos
{
    [Serializable]
    public class SimulaOfertaResponse
    {
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
        public List<SimulaActualizaOferta.Genericas.Datum.DatumSimulaOferta> Datum { get; set; }

        public SimulaOfertaResponse() { }

        /// <summary>
        /// Error-only result; Datum stays null and Meta is read from the given text.
        /// </summary>
        public SimulaOfertaResponse(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);

            Meta = (Meta)Funciones.ObtenerSeccion(
                meta,
                "meta"
                );
        }

        /// <summary>
        /// Meta holds only the message id for correlating the error.
        /// </summary>
        public SimulaOfertaResponse(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);

            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        /// <summary>
        /// Reads all three sections unconditionally; check Errors before using Datum.
        /// </summary>
        public SimulaOfertaResponse(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(
                response,
                "meta"
                );

            Datum = (List<SimulaActualizaOferta.Genericas.Datum.DatumSimulaOferta>)Funciones.ObtenerSeccion(
                response,
                "dataSimulaOferta"
                );

            Errors = (List<Errors>)Funciones.ObtenerSeccion(
                response,
                "errors"
                );
        }
    }
}
