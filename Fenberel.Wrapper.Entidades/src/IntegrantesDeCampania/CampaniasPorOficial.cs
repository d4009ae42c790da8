/*
 * Same layout as Campanias, but with DatumCampaniasPorOficial entries read from the
 * "dataIntegrantesDeCampaniaPorOficial" section. The default constructor leaves all three
 * properties null. The Evento constructors set only Errors and Meta, and the Guid one builds Meta
 * from the message id alone.
 */
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania
{
    [Serializable]
    public class CampaniasPorOficial
    {
        public CampaniasPorOficial()
        {

        }

        public CampaniasPorOficial(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public CampaniasPorOficial(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }

        public CampaniasPorOficial(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            // The data section is read before errors with no error check, so this cast runs even
            // when the reply carries errors.
            Datum = (List<DatumCampaniasPorOficial>)Funciones.ObtenerSeccion(response, "dataIntegrantesDeCampaniaPorOficial");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");
        }

        public void PrepararRespuesta()
        {
        }

        public List<DatumCampaniasPorOficial> Datum { get; set; }

        public List<Errors> Errors { get; set; }

        public Meta Meta { get; set; }
    }
}
