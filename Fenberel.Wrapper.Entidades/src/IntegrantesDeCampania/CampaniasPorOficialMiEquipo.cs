/*
 * Holds a reply whose Datum is a single DatumCampaniasPorOficialMiEquipo, not a list. There is no
 * raw-response constructor, so callers fill it in code. The default constructor creates Datum, an
 * empty Errors list and a blank Meta. The Evento constructors set only Errors and Meta and leave
 * Datum null.
 */
using Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania
{
    [Serializable]
    public class CampaniasPorOficialMiEquipo
    {
        public CampaniasPorOficialMiEquipo()
        {
            Datum = new DatumCampaniasPorOficialMiEquipo();
            Errors = new List<Errors>();
            Meta = new Meta();
        }

        public CampaniasPorOficialMiEquipo(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public CampaniasPorOficialMiEquipo(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            Meta.messageId = _messageId.ToString();
        }
        public DatumCampaniasPorOficialMiEquipo Datum { get; set; }
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
    }
}
