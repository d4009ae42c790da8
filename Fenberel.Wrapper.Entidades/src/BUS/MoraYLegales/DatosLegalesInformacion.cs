/*
 * Holds the fifteen values carried by DatosLegales.Informacion: dates, amounts, settlement flags,
 * an agency name and management strings, each stored as given. Nothing here checks how they relate
 * to each other. Any sum, difference or comparison between the amounts must be computed and
 * validated by the caller. Value-type members start at their defaults, so unset and zero look
 * alike.
 */
namespace Fenberel.Wrapper.Entidades.BUS.MoraYLegales
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosLegalesInformacion
    {

        /// <summary>
        /// This is non-nullable, so an unset value reads as DateTime.MinValue. FechaUltimoPago
        /// works the same way: if it is never set, it shows that minimum date rather than null.
        /// </summary>
        private System.DateTime fechaPaseLegalesField;

        /// <summary>
        /// A decimal keeps amounts exact in base ten. Every amount here (MontoDeuda,
        /// MontoTransferido, MontoAcuerdo, MontoAcuerdoAVencer, MontoQuita) defaults to 0, so zero
        /// and absent look the same.
        /// </summary>
        private decimal montoDeudaField;

        /// <summary>
        /// CanceloDeuda and CanceloConQuita are independent bools that both default to false. No
        /// rule here makes one imply the other.
        /// </summary>
        private bool canceloDeudaField;

        private bool canceloConQuitaField;

        /// <summary>
        /// This is set independently of NombreAgencia. A true flag with a null name, or a name with
        /// a false flag, is not rejected.
        /// </summary>
        private bool estaAsignadoAgenciaField;

        /// <summary>
        /// EscenarioGestion, CarteraGestion, EstadoGestion and EstadoAcuerdo carry free strings. No
        /// allowed set is defined for them here.
        /// </summary>
        private string escenarioGestionField;

        private string carteraGestionField;

        private System.DateTime fechaUltimoPagoField;

        private string nombreAgenciaField;

        private decimal montoTransferidoField;

        private string estadoGestionField;

        /// <summary>
        /// MontoAcuerdo and MontoAcuerdoAVencer are stored separately, and the second is not
        /// derived from the first. For example, values of 500 and 800 are accepted together.
        /// </summary>
        private decimal montoAcuerdoField;

        private decimal montoAcuerdoAVencerField;

        /// <summary>
        /// This is not compared with MontoDeuda. For example, MontoDeuda 1000 and MontoQuita 1200
        /// are both stored as given, so any remaining balance must be computed and checked by the
        /// caller.
        /// </summary>
        private decimal montoQuitaField;

        private string estadoAcuerdoField;

        public System.DateTime FechaPaseLegales
        {
            get
            {
                return this.fechaPaseLegalesField;
            }
            set
            {
                this.fechaPaseLegalesField = value;
            }
        }

        public decimal MontoDeuda
        {
            get
            {
                return this.montoDeudaField;
            }
            set
            {
                this.montoDeudaField = value;
            }
        }

        public bool CanceloDeuda
        {
            get
            {
                return this.canceloDeudaField;
            }
            set
            {
                this.canceloDeudaField = value;
            }
        }

        public bool CanceloConQuita
        {
            get
            {
                return this.canceloConQuitaField;
            }
            set
            {
                this.canceloConQuitaField = value;
            }
        }

        public bool EstaAsignadoAgencia
        {
            get
            {
                return this.estaAsignadoAgenciaField;
            }
            set
            {
                this.estaAsignadoAgenciaField = value;
            }
        }

        public string EscenarioGestion
        {
            get
            {
                return this.escenarioGestionField;
            }
            set
            {
                this.escenarioGestionField = value;
            }
        }

        public string CarteraGestion
        {
            get
            {
                return this.carteraGestionField;
            }
            set
            {
                this.carteraGestionField = value;
            }
        }

        public System.DateTime FechaUltimoPago
        {
            get
            {
                return this.fechaUltimoPagoField;
            }
            set
            {
                this.fechaUltimoPagoField = value;
            }
        }

        public string NombreAgencia
        {
            get
            {
                return this.nombreAgenciaField;
            }
            set
            {
                this.nombreAgenciaField = value;
            }
        }

        public decimal MontoTransferido
        {
            get
            {
                return this.montoTransferidoField;
            }
            set
            {
                this.montoTransferidoField = value;
            }
        }

        public string EstadoGestion
        {
            get
            {
                return this.estadoGestionField;
            }
            set
            {
                this.estadoGestionField = value;
            }
        }

        public decimal MontoAcuerdo
        {
            get
            {
                return this.montoAcuerdoField;
            }
            set
            {
                this.montoAcuerdoField = value;
            }
        }

        public decimal MontoAcuerdoAVencer
        {
            get
            {
                return this.montoAcuerdoAVencerField;
            }
            set
            {
                this.montoAcuerdoAVencerField = value;
            }
        }

        public decimal MontoQuita
        {
            get
            {
                return this.montoQuitaField;
            }
            set
            {
                this.montoQuitaField = value;
            }
        }

        public string EstadoAcuerdo
        {
            get
            {
                return this.estadoAcuerdoField;
            }
            set
            {
                this.estadoAcuerdoField = value;
            }
        }
    }
}
