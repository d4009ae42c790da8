/*
 * Confidentiality lookup reply, built either from a raw response string or from an Evento on
 * failure. The string path reads meta and errors first. It parses the
 * dataAdmConfidencialidadPersona section only when Funciones.VerificarErrores returns false, so on
 * reported errors Datum stays null.
 */
namespace Fenberel.Wrapper.Entidades.AdmConfidencialidadPersona
{
    using Fenberel.Core;
    using System;
    using System.Collections.Generic;

    [Serializable()]
    public class AdmConfidencialidadPersonaResponse 
    {
        public AdmConfidencialidadPersonaResponse()
        {

        }

        /// <summary>
        /// Error path with no message id: Meta stays null, unlike the overload that takes a Guid.
        /// </summary>
        public AdmConfidencialidadPersonaResponse(Evento evento)
        {
            this.Errors = Funciones.MappearError(evento);
        }

        public AdmConfidencialidadPersonaResponse(string response)
        {
            this.Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            this.Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");

            if (!Funciones.VerificarErrores(this.Errors))
            {
                this.Datum = (List<DatumAdmConfidencialidadPersona>)Funciones.ObtenerSeccion(response, "dataAdmConfidencialidadPersona");
            }
        }

        /// <summary>
        /// Error path that keeps the id: a new Meta carries only the message id text, and Datum
        /// stays null.
        /// </summary>
        public AdmConfidencialidadPersonaResponse(Evento evento, Guid _messageId)
        {
            this.Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public List<DatumAdmConfidencialidadPersona> Datum { get; set; }
        public Meta Meta { get; set; }
        public List<Errors> Errors { get; set; }
    }

    public class DatumAdmConfidencialidadPersona
    {
        public int? data_occurence { get; set; }
        /// <summary>
        /// Each data occurrence can hold several user entries.
        /// </summary>
        public List<User> user { get; set; }
        public string timestamp { get; set; }
    }

    public class User
    {
        public int? legacy { get; set; }
        public string famous_person { get; set; }
        public string quatevo_code { get; set; }
        public int? private_bank { get; set; }
        public string pep { get; set; }
        /// <summary>
        /// Declared long, while legacy is int, so ids beyond the int range still fit.
        /// </summary>
        public long? id { get; set; }
    }
}
