/*
 * Holds a reply as Meta, a DatumCampanias list and Errors. Unlike the replies that check
 * Funciones.VerificarErrores, the string constructor reads the "dataIntegrantesDeCampania" section
 * unconditionally and before "errors", so Datum and Errors can both be set. The Evento
 * constructors build error replies; the Guid one creates a Meta holding only the message id.
 */
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania
{
    [Serializable]
    public class Campanias
    {
        public Campanias()
        {

        }
        public Campanias(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public Campanias(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public Campanias(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Datum = (List<DatumCampanias>)Funciones.ObtenerSeccion(response, "dataIntegrantesDeCampania");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
        }

        public List<DatumCampanias> Datum { get; set; }

        public List<Errors> Errors { get; set; }

        public Meta Meta { get; set; }
    }
}
