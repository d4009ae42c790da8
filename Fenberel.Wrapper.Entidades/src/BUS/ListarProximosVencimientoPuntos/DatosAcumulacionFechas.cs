/*
 * Holds the movement date and expiry date of an accrual as non-nullable DateTime values, so an
 * unset date reads as DateTime.MinValue. No check keeps Vencimiento on or after Movimiento, so
 * code that sorts or filters by expiry cannot rely on that order.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosAcumulacionFechas
    {
        private System.DateTime movimientoField;

        private System.DateTime vencimientoField;

        public System.DateTime Movimiento
        {
            get
            {
                return this.movimientoField;
            }
            set
            {
                this.movimientoField = value;
            }
        }

        public System.DateTime Vencimiento
        {
            get
            {
                return this.vencimientoField;
            }
            set
            {
                this.vencimientoField = value;
            }
        }
    }
}
