/*
 * Result of listing operations. The parameterless constructor gives an empty OperacionFIMA list
 * and a new result object. The Evento constructor fills Errors and leaves the list null.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA
{
    [Serializable()]
    public class ListarOperacionesResponse
    {
        public ListarOperacionesResponse()
        {
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            this.OperacionFIMA = new List<OperacionFIMA>();
        }
        public ListarOperacionesResponse(Evento evento, QUATEVOResultadoOperacion quateVoResultado)
        {
            this.Errors = Funciones.MappearError(evento);
            this.QUATEVOResultadoOperacion = quateVoResultado;
        }

        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion { get; set; }
        public List<Errors> Errors { get; set; }
        /// <summary>
        /// The name is singular, but the list holds every returned operation.
        /// </summary>
        public List<OperacionFIMA> OperacionFIMA { get; set; }
    }
}
