/*
 * Result of creating a person. The parameterless constructor prepares a new result object and an
 * empty ResultadoPersona, whose Valido starts false. The Evento constructor fills only Errors and
 * leaves QUATEVOResultadoOperacion and Resultado null.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.BUS.Personas.Alta
{
    public class CrearPersonaResponse
    {
        public CrearPersonaResponse()
        {
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            Resultado = new ResultadoPersona();
        }
        public CrearPersonaResponse(Evento evento)
        {
            this.Errors = Funciones.MappearError(evento);
        }

        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion { get; set; }
        public List<Errors> Errors { get; set; }

        public ResultadoPersona Resultado { get; set; }
    }

}
