/*
 * Holds arrears figures: the days in arrears as an int, and the overdue and not-yet-due debt as
 * decimals. Unset values read as 0, so a zero day count and one never set look the same. No check
 * ties CantidadDiasMora to DeudaVencida; for example, 0 days with 250 overdue is stored as given.
 */
namespace Fenberel.Wrapper.Entidades.BUS.MoraYLegales
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMoraInformacion
    {

        private int cantidadDiasMoraField;

        private decimal deudaVencidaField;

        private decimal deudaAVencerField;

        public int CantidadDiasMora
        {
            get
            {
                return this.cantidadDiasMoraField;
            }
            set
            {
                this.cantidadDiasMoraField = value;
            }
        }

        public decimal DeudaVencida
        {
            get
            {
                return this.deudaVencidaField;
            }
            set
            {
                this.deudaVencidaField = value;
            }
        }

        public decimal DeudaAVencer
        {
            get
            {
                return this.deudaAVencerField;
            }
            set
            {
                this.deudaAVencerField = value;
            }
        }
    }
}
