/*
 * Wraps a loan holdings response as Meta, Errors and a DatumPrestamos list. It is built either
 * from an Evento plus meta data, or from a raw response string whose sections
 * Funciones.ObtenerSeccion extracts one at a time.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Prestamos
{
    using Fenberel.Wrapper.Entidades.Enums;
    using System;
    using System.Collections.Generic;

    [Serializable()]
    public class TenenciaPrestamo
    {
        public TenenciaPrestamo()
        {

        }
        /// <summary>
        /// Errors comes from the event; only the meta section is taken from the meta string, and
        /// Datum stays null.
        /// </summary>
        public TenenciaPrestamo(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }
        /// <summary>
        /// Starts a new Meta holding the message id in Guid's default hyphenated text form; Datum
        /// stays null.
        /// </summary>
        public TenenciaPrestamo(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }
        public TenenciaPrestamo(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            // Datum is read only when VerificarErrores returns false for the parsed errors;
            // otherwise it stays null.
            if (!Funciones.VerificarErrores(Errors))
            {
                Datum = (List<DatumPrestamos>)Funciones.ObtenerSeccion(response, "dataPrestamos");
            }
        }

        public Meta Meta { get; set; }
        public List<DatumPrestamos> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }
}
