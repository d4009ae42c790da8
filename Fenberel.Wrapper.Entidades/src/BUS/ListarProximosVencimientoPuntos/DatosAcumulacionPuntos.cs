/*
 * Holds the point counts of an accrual: Movimiento, Usados and AVencer as ints. No relation among
 * them is enforced, so AVencer is not derived from Movimiento minus Usados here and holds whatever
 * value is assigned. Unset values read as 0.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosAcumulacionPuntos
    {

        private int movimientoField;

        private int usadosField;

        private int aVencerField;

        public int Movimiento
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

        public int Usados
        {
            get
            {
                return this.usadosField;
            }
            set
            {
                this.usadosField = value;
            }
        }

        public int AVencer
        {
            get
            {
                return this.aVencerField;
            }
            set
            {
                this.aVencerField = value;
            }
        }
    }
}
