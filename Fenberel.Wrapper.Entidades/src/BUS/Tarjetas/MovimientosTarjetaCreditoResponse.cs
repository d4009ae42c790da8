/*
 * Serves as the credit-card movements response. Its constructor creates an empty result object and
 * an empty Movimientos list, so items can be added without a null check, while Errors starts null.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.BUS.Tarjetas
{
    public class MovimientosTarjetaCreditoResponse
    {
        public MovimientosTarjetaCreditoResponse()
        {
            this.QUATEVOResultadoOperacion = new QUATEVOResultadoOperacion();
            this.Movimientos = new List<MovimientoTarjetaCredito>();
        }
        public QUATEVOResultadoOperacion QUATEVOResultadoOperacion { get; set; }
        public List<Errors> Errors { get; set; }
        public List<MovimientoTarjetaCredito> Movimientos { get; set; }
    }
}
