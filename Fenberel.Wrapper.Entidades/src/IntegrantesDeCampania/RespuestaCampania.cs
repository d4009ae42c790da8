/*
 * Holds a reply as Meta, a DatumRespuestaCampania list and Errors. The string constructor reads
 * the "meta", "dataRespuestaCampania" and "errors" sections in that order with no error check, so
 * Datum is cast even for a failed reply. The Evento constructors set only Errors and Meta; the
 * Guid one builds a Meta with just the message id.
 */
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania
{
    [Serializable]
    public class RespuestaCampania
    {
        public RespuestaCampania()
        {

        }
        public RespuestaCampania(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public RespuestaCampania(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public RespuestaCampania(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Datum = (List<DatumRespuestaCampania>)Funciones.ObtenerSeccion(response, "dataRespuestaCampania");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
        }

        public List<DatumRespuestaCampania> Datum { get; set; }

        public List<Errors> Errors { get; set; }

        public Meta Meta { get; set; }
    }
}
