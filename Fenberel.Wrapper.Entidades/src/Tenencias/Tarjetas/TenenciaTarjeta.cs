/*
 * Wraps a card holdings response as Meta, Errors and a DatumTarjetas list. It is built from an
 * Evento with meta data or a message id, or from a raw response string whose meta, errors and
 * dataTarjetas sections Funciones.ObtenerSeccion extracts.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    using Fenberel.Wrapper.Entidades.Enums;
    using Fenberel.Wrapper.Entidades.Tenencias.Prestamos;
    using System;
    using System.Collections.Generic;

    [Serializable()]
    public class TenenciaTarjeta
    {
        public TenenciaTarjeta()
        {

        }

        /// <summary>
        /// Errors is mapped from the event, and only the meta section of the string is read; Datum
        /// stays null.
        /// </summary>
        public TenenciaTarjeta(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        /// <summary>
        /// Meta is created here with the message id as a hyphenated Guid string; Datum stays null.
        /// </summary>
        public TenenciaTarjeta(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public TenenciaTarjeta(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            // The cards section is read only when VerificarErrores returns false; otherwise Datum
            // stays null.
            if (!Funciones.VerificarErrores(Errors))
            {
                Datum = (List<DatumTarjetas>)Funciones.ObtenerSeccion(response, "dataTarjetas");
            }
        }

        public Meta Meta { get; set; }
        public List<DatumTarjetas> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }
}
