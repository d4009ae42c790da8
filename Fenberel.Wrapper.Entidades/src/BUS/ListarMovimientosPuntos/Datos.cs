/*
 * Holds the list of points movements returned by a listing. This class does not create the list,
 * so Movimientos is null until assigned, even after ListarMovimientosPuntosResponse creates this
 * object.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [System.Serializable()]
    public class Datos
    {
        private List<DatosMovimiento> movimientosField;

        public List<DatosMovimiento> Movimientos
        {
            get
            {
                return this.movimientosField;
            }
            set
            {
                this.movimientosField = value;
            }
        }
    }
}
