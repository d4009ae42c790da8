/*
 * Wraps an SMS token service response as Meta, Errors and a list of token payloads. The string
 * constructor passes the raw text with a section name to Funciones.ObtenerSeccion and casts each
 * result. The two Evento constructors build an error-only result whose Meta comes either from a
 * string or from a message id.
 */
using Fenberel.Wrapper.Entidades.SMSToken.Datum;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;

namespace Fenberel.Wrapper.Entidades.SMSToken
{
    [Serializable]
    public class SMSToken
    {
        public SMSToken()
        {
        }

        public SMSToken(Evento evento, string meta)
        {
            this.Errors = Funciones.MappearError(evento);
            this.Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public SMSToken(Evento evento, Guid _messageId)
        {
            this.Errors = Funciones.MappearError(evento);
            this.Meta = new Meta();
            this.Meta.messageId = _messageId.ToString();
        }

        public SMSToken(string response)
        {
            this.Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            this.Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");

            // Datum is read only when Errors is null; any non-null list, even an empty one, leaves
            // Datum null.
            if (this.Errors == null)
            {
                this.Datum = (List<DatumSMSToken>)Funciones.ObtenerSeccion(response, "dataSMSToken");
            }
        }
        public List<DatumSMSToken> Datum { get; set; }
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
    }
}
