/*
 * Wraps an SMS token validation response. The string constructor fills Meta and Errors from the
 * raw text and reads the validator payload only when Errors came back null.
 */
using Fenberel.Wrapper.Entidades.SMSToken.Datum;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.SMSToken
{
    public class SMSTokenValidator
    {
        public SMSTokenValidator()
        {
        }

        /// <summary>
        /// Only Errors is set here, so Meta and Datum both stay null.
        /// </summary>
        public SMSTokenValidator(Evento evento)
        {
            this.Errors = Funciones.MappearError(evento);
        }

        public SMSTokenValidator(string response)
        {
            this.Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            this.Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            if (this.Errors == null)
            {
                this.Datum = (List<DatumSMSTokenValidator>)Funciones.ObtenerSeccion(response, "dataSMSTokenValidator");
            }
        }
        public List<DatumSMSTokenValidator> Datum { get; set; }
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
    }
}
