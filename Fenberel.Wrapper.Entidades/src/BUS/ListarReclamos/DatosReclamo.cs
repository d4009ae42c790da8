/*
 * Describes one claim: the entity it refers to, an opening, a promised and a closing date, a
 * promised-hours count, the creating email, and eight nested descriptor objects. Each descriptor
 * pairs a name with its translated text. All string and object members start null, and the dates
 * start at DateTime.MinValue. XmlSerializer attributes shape how the dates are written, so
 * changing a property name or type changes the XML this class reads.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarReclamos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosReclamo
    {

        /// <summary>
        /// TipoEntidad and NumeroEntidad are both strings, so an entity number keeps any leading
        /// zeros or letters exactly as sent.
        /// </summary>
        private string tipoEntidadField;

        private string numeroEntidadField;

        private System.DateTime fechaAperturaField;

        private System.DateTime fechaPromesaField;

        private int fechaPromesaHorasField;

        private System.DateTime fechaCierreField;

        private string emailAltaField;

        private DatosReclamoEstado estadoField;

        private DatosReclamoSectorActual sectorActualField;

        private DatosReclamoResolucion resolucionField;

        private DatosReclamoCircuito circuitoField;

        private DatosReclamoTipologia tipologiaField;

        private DatosReclamoSubtipo subtipoField;

        private DatosReclamoCanal canalField;

        private DatosReclamoMedio medioField;

        public string TipoEntidad
        {
            get
            {
                return this.tipoEntidadField;
            }
            set
            {
                this.tipoEntidadField = value;
            }
        }

        public string NumeroEntidad
        {
            get
            {
                return this.numeroEntidadField;
            }
            set
            {
                this.numeroEntidadField = value;
            }
        }

        /// <summary>
        /// DataType "date" makes XmlSerializer read and write only the date part. A value holding a
        /// time of day is written without it and reads back at midnight. The same applies to
        /// FechaPromesa and FechaCierre.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime FechaApertura
        {
            get
            {
                return this.fechaAperturaField;
            }
            set
            {
                this.fechaAperturaField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime FechaPromesa
        {
            get
            {
                return this.fechaPromesaField;
            }
            set
            {
                this.fechaPromesaField = value;
            }
        }

        /// <summary>
        /// This plain int is stored separately from FechaPromesa. Nothing here combines the two or
        /// checks the range, and an unset value reads as 0.
        /// </summary>
        public int FechaPromesaHoras
        {
            get
            {
                return this.fechaPromesaHorasField;
            }
            set
            {
                this.fechaPromesaHorasField = value;
            }
        }

        /// <summary>
        /// The property is non-nullable and has no Specified companion, so XmlSerializer always
        /// writes it. A claim with no closing date set is written with the date part of
        /// DateTime.MinValue rather than omitted.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime FechaCierre
        {
            get
            {
                return this.fechaCierreField;
            }
            set
            {
                this.fechaCierreField = value;
            }
        }

        /// <summary>
        /// The value is stored as given; no address format check is made here.
        /// </summary>
        public string EmailAlta
        {
            get
            {
                return this.emailAltaField;
            }
            set
            {
                this.emailAltaField = value;
            }
        }

        /// <summary>
        /// Each descriptor property from here on starts null. Reading its name or translation needs
        /// a null check on the descriptor first.
        /// </summary>
        public DatosReclamoEstado Estado
        {
            get
            {
                return this.estadoField;
            }
            set
            {
                this.estadoField = value;
            }
        }

        public DatosReclamoSectorActual SectorActual
        {
            get
            {
                return this.sectorActualField;
            }
            set
            {
                this.sectorActualField = value;
            }
        }

        public DatosReclamoResolucion Resolucion
        {
            get
            {
                return this.resolucionField;
            }
            set
            {
                this.resolucionField = value;
            }
        }

        public DatosReclamoCircuito Circuito
        {
            get
            {
                return this.circuitoField;
            }
            set
            {
                this.circuitoField = value;
            }
        }

        public DatosReclamoTipologia Tipologia
        {
            get
            {
                return this.tipologiaField;
            }
            set
            {
                this.tipologiaField = value;
            }
        }

        public DatosReclamoSubtipo Subtipo
        {
            get
            {
                return this.subtipoField;
            }
            set
            {
                this.subtipoField = value;
            }
        }

        public DatosReclamoCanal Canal
        {
            get
            {
                return this.canalField;
            }
            set
            {
                this.canalField = value;
            }
        }

        public DatosReclamoMedio Medio
        {
            get
            {
                return this.medioField;
            }
            set
            {
                this.medioField = value;
            }
        }
    }
}
