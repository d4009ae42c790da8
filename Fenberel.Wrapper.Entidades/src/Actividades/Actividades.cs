/*
 * Activity-list reply that can be filled three ways: from a raw response string split into meta,
 * errors and data sections, or from an Evento mapped to errors together with either a meta section
 * parsed from text or a new Meta holding only a message id. Datum is parsed only when
 * Funciones.VerificarErrores returns false for the parsed errors.
 */
namespace Fenberel.Wrapper.Entidades.Actividades
{
    using System;
    using System.Collections.Generic;
    [Serializable()]
    public class Actividades
    {
        public Actividades()
        {

        }
        /// <summary>
        /// Error path with caller-supplied meta text; Datum stays null.
        /// </summary>
        public Actividades(Evento evento, string meta)
        {
            this.Errors = Funciones.MappearError(evento);
            this.Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        /// <summary>
        /// Error path without meta text: a new Meta carries only the message id rendered as a
        /// string, and Datum stays null.
        /// </summary>
        public Actividades(Evento evento, Guid _messageId)
        {
            this.Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public Actividades(string response)
        {
            // Each explicit cast throws InvalidCastException if the section comes back as a
            // non-null object of another type.
            this.Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            this.Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");

            // When errors are reported, Datum stays null, so readers must check Errors first.
            if (!Funciones.VerificarErrores(this.Errors))
            {
                // The section key is specific to this reply type: dataActividades.
                this.Datum = (List<DatumActividades>)Funciones.ObtenerSeccion(response, "dataActividades");
            }
        }
        public Meta Meta { get; set; }
        public List<DatumActividades> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }

    public class DatumActividades
    {
        public DatumActividades()
        {
        }

        public string id { get; set; }
        public string id_pom_persona { get; set; }
        public string channel_id { get; set; }
        public string movement_date { get; set; }
        public string process_date { get; set; }
        public string operator_id { get; set; }
        public string terminal_id { get; set; }
        public string movement_code { get; set; }
        public string description { get; set; }
        public string supervisor_id { get; set; }
        public string status { get; set; }
        public string branch { get; set; }
        public string additional_data { get; set; }
        public string segment_code { get; set; }
    }
}
