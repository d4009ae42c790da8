/*
 * Serves as the points-movement listing response, with two shapes. The parameterless constructor
 * builds the success shape: an empty result object and a Datos whose list is still null, with
 * Errors left null.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    public class ListarMovimientosPuntosResponse
    {

        public ListarMovimientosPuntosResponse()
        {
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            this.Datos = new Datos();
        }

        /// <summary>
        /// This is the error shape. Errors comes from Funciones.MappearError(evento), and the
        /// caller's result object is kept as is. Datos stays null here, so readers must check it
        /// before use.
        /// </summary>
        public ListarMovimientosPuntosResponse(Evento evento, QUATEVOResultadoOperacion quateVoResultado)
        {
            this.Errors = Funciones.MappearError(evento);
            this.QUATEVOResultadoOperacion = quateVoResultado;
        }

        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion { get; set; }

        public List<Errors> Errors { get; set; }

        public Datos Datos { get; set; }
    }
}
