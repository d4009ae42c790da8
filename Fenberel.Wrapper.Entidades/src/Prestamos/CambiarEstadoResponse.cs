/*
 * Reply envelope for a state change, with Errors, Meta and a list of DatumCambiarEstado, built
 * from either an Evento or a raw response string.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos
{
    public class CambiarEstadoResponse
    {
        public List<Errors> Errors { get; set; }
        public Meta Meta { get; set; }
        public List<CambiarEstado.Genericas.Datum.DatumCambiarEstado> Datum { get; set; }

        public CambiarEstadoResponse() { }

        /// <summary>
        /// Only Errors is set here, so Meta and Datum stay null; the Evento constructors of the
        /// sibling envelopes also build a Meta.
        /// </summary>
        public CambiarEstadoResponse(Evento evento)
        {
            Errors = Funciones.MappearError(evento);
        }

        public CambiarEstadoResponse(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(
                response,
                "meta"
                );

            Datum = (List<CambiarEstado.Genericas.Datum.DatumCambiarEstado>)Funciones.ObtenerSeccion(
                response,
                "dataCambiarEstado"
                );

            Errors = (List<Errors>)Funciones.ObtenerSeccion(
                response,
                "errors"
                );
        }
    }
}
