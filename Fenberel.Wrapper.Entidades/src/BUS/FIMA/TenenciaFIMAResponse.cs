/*
 * Response for the holdings query, built in one of two ways. The parameterless constructor gives
 * an empty TenenciasFIMA list and a new result object. The Evento constructor fills Errors through
 * Funciones.MappearError and leaves TenenciasFIMA null, so check for null before iterating.
 */
using System;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.BUS.FIMA
{
    [Serializable()]
    public class TenenciaFIMAResponse
    {
        public TenenciaFIMAResponse()
        {
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            TenenciasFIMA = new List<TenenciaFIMA>();
        }
        public TenenciaFIMAResponse(Evento evento, QUATEVOResultadoOperacion quateVoResultado)
        {
            this.Errors = Funciones.MappearError(evento);
            this.QUATEVOResultadoOperacion = quateVoResultado;
        }
        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion { get; set; }
        public List<Errors> Errors { get; set; }
        public List<TenenciaFIMA> TenenciasFIMA { get; set; }
    }
}
