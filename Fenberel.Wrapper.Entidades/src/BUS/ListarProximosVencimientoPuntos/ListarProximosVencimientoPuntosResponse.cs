/*
 * Serves as the upcoming-expirations response, with two construction paths. The parameterless one
 * creates an empty result object and a ProximosVencimientos whose Acumulaciones array is still
 * null, and it leaves Errors null.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [System.Serializable()]
    public class ListarProximosVencimientoPuntosResponse
    {
        public ListarProximosVencimientoPuntosResponse()
        {
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            ProximosVencimientos = new ListarProximosVencimientoPuntosResponseDatos();
        }

        /// <summary>
        /// This is the error path. Errors comes from Funciones.MappearError(evento), and the given
        /// result object is kept as is. ProximosVencimientos stays null here.
        /// </summary>
        public ListarProximosVencimientoPuntosResponse(Evento evento, QUATEVOResultadoOperacion quateVoResultado)
        {
            this.Errors = Funciones.MappearError(evento);
            this.QUATEVOResultadoOperacion = quateVoResultado;
        }

        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion { get; set; }

        public List<Errors> Errors { get; set; }

        public ListarProximosVencimientoPuntosResponseDatos ProximosVencimientos { get; set; }
    }
}
