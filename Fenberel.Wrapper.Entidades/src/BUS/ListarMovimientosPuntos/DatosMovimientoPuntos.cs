/*
 * Holds the points figures of one movement: Debito, Credito and Saldo as plain ints. Nothing here
 * ties the three together. Saldo is stored as given, not computed from the other two, so code must
 * not assume it equals a prior balance plus Credito minus Debito. Unset values read as 0.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMovimientoPuntos
    {

        private int debitoField;

        private int creditoField;

        private int saldoField;

        public int Debito
        {
            get
            {
                return this.debitoField;
            }
            set
            {
                this.debitoField = value;
            }
        }

        public int Credito
        {
            get
            {
                return this.creditoField;
            }
            set
            {
                this.creditoField = value;
            }
        }

        public int Saldo
        {
            get
            {
                return this.saldoField;
            }
            set
            {
                this.saldoField = value;
            }
        }
    }
}
