/*
 * Response wrapper for a plazo fijo query, holding Meta, a DatumPlazoFijo list and an Errors list.
 * The string constructor reads the meta and errors sections first, and it reads the data section
 * only when Funciones.VerificarErrores returns false. Both Evento constructors build an error-only
 * result.
 */
using Fenberel.Wrapper.Entidades.PlazoFijo.Datum;
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.PlazoFijo
{
    [Serializable]
    public class PlazoFijo

    {
        public PlazoFijo()
        {
        }
        public PlazoFijo(Evento evento, string meta)
        {
            Errors = Funciones.MappearError(evento);
            Meta = (Meta)Funciones.ObtenerSeccion(meta, "meta");
        }

        public PlazoFijo(Evento evento, Guid _messageId)
        {
            Errors = Funciones.MappearError(evento);
            Meta = new Meta();
            // The Guid is written in its default hyphenated 36-character form, so an error result
            // still carries a message id.
            Meta.messageId = _messageId.ToString();
        }


        public PlazoFijo(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Errors = (List<Errors>)Funciones.ObtenerSeccion(response, "errors");

            // When errors are reported, Datum stays null rather than being set to an empty list.
            if (Funciones.VerificarErrores(Errors) == false)
            {
                Datum = (List<DatumPlazoFijo>)Funciones.ObtenerSeccion(response, "dataPlazoFijo");
            }
        }

        public Meta Meta { get; set; }
        public List<DatumPlazoFijo> Datum { get; set; }
        public List<Errors> Errors { get; set; }
    }
}
