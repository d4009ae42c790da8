/*
 * Wraps a holdings response as Meta, Errors and a DatumTenencias list. It is built from an Evento
 * plus meta data, or from a raw response string whose meta, errors and dataTenencias sections
 * Funciones.ObtenerSeccion extracts.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Productos
{
    using Fenberel.Wrapper.Entidades.Enums;
    using System;
    using System.Collections.Generic;

    [Serializable()]
    public class Tenencias
    {
        public Tenencias()
        {

        }
        /// <summary>
        /// Errors is mapped from the event, and only the meta section of the string is used; Datum
        /// stays null.
        /// </summary>
        public Tenencias(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }
        /// <summary>
        /// Meta is created here to carry the message id as a hyphenated Guid string; Datum stays
        /// null.
        /// </summary>
        public Tenencias(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }
        public Tenencias(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            // The dataTenencias section is read only when VerificarErrores returns false, so Datum
            // is null whenever it returns true.
            if (!Funciones.VerificarErrores(Errors))
            {
                Datum = (List<DatumTenencias>)Funciones.ObtenerSeccion(response, "dataTenencias");
            }
        }

        public Meta Meta { get; set; }
        public List<DatumTenencias> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }
}
