/*
 * Holds an offer-update reply in three parts: an errors list, a Meta block and a list of
 * DatumActualizaOferta. It is filled either from a raw response string, split into its "meta",
 * "dataActualizaOferta" and "errors" sections, or from an Evento that is mapped into errors, with
 * a Meta read from a string or built around a message id.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos
{
    [Serializable]
    public class ActualizaOfertaResponse
    {
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
        public List<SimulaActualizaOferta.Genericas.Datum.DatumActualizaOferta> Datum { get; set; }

        public ActualizaOfertaResponse() { }

        public ActualizaOfertaResponse(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);

            Meta = (Meta)Funciones.ObtenerSeccion(
                meta,
                "meta"
                );
        }

        /// <summary>
        /// Meta is created here rather than parsed, and the Guid is stored through ToString(),
        /// which gives its default 36-character hyphenated form.
        /// </summary>
        public ActualizaOfertaResponse(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);

            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public ActualizaOfertaResponse(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(
                response,
                "meta"
                );

            Datum = (List<SimulaActualizaOferta.Genericas.Datum.DatumActualizaOferta>)Funciones.ObtenerSeccion(
                response,
                "dataActualizaOferta"
                );

            Errors = (List<Errors>)Funciones.ObtenerSeccion(
                response,
                "errors"
                );
        }
    }
}
