/*
 * Holds an InfoRelevante reply as Meta, Errors and a DatumInfoRelevante list. The string
 * constructor reads the "meta" and "errors" sections first, then reads "dataInfoRelevante" only
 * when Funciones.VerificarErrores returns false, so an error reply keeps Datum null. The Evento
 * constructors also leave Datum null; the Guid one builds a new Meta that holds only the message
 * id text.
 */
using Fenberel.Wrapper.Entidades.InfoRelevante.Genericas.Datum;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.InfoRelevante.Genericas
{
    [Serializable]
    public class InfoRelevante
    {
        public InfoRelevante()
        {
        }
        public InfoRelevante(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public InfoRelevante(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public InfoRelevante(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
            if (!Funciones.VerificarErrores(Errors))
            {
                Datum = (List<DatumInfoRelevante>)Funciones.ObtenerSeccion(response, "dataInfoRelevante");
            }
        }
        public List<DatumInfoRelevante> Datum { get; set; }

        public List<Errors> Errors { get; set; }

        public Meta Meta { get; set; }
    }
}
