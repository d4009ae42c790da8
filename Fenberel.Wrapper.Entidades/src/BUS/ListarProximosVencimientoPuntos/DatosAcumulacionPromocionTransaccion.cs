/*
 * Describes the transaction behind a promotion accrual. Its header has the same shape as a points
 * movement's: id, dates, type, subtype, reason, legend and channel. It lacks the amount, points,
 * product and benefit parts that DatosMovimiento carries. Its dates use a separate class with the
 * same two members, and every member starts null.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos
{
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    public class DatosAcumulacionPromocionTransaccion
    {
        private string idField;

        /// <summary>
        /// This is a separate type from DatosMovimientoFechas, even though the members are
        /// identical. The two classes cannot be assigned to each other, and converting between them
        /// needs the values copied member by member.
        /// </summary>
        private DatosAcumulacionPromocionTransaccionFechas fechasField;

        private string tipoField;

        private string subTipoField;

        private string motivoField;

        private string leyendaField;

        /// <summary>
        /// This is typed string here, while DatosMovimiento.CanalMovimiento is object. Moving a
        /// value from that class into this one needs a cast or conversion.
        /// </summary>
        private string canalMovimientoField;

        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        public DatosAcumulacionPromocionTransaccionFechas Fechas
        {
            get
            {
                return this.fechasField;
            }
            set
            {
                this.fechasField = value;
            }
        }

        /// <summary>
        /// Tipo, SubTipo, Motivo and Leyenda are stored as given. This class defines no allowed
        /// values for them.
        /// </summary>
        public string Tipo
        {
            get
            {
                return this.tipoField;
            }
            set
            {
                this.tipoField = value;
            }
        }

        public string SubTipo
        {
            get
            {
                return this.subTipoField;
            }
            set
            {
                this.subTipoField = value;
            }
        }

        public string Motivo
        {
            get
            {
                return this.motivoField;
            }
            set
            {
                this.motivoField = value;
            }
        }

        public string Leyenda
        {
            get
            {
                return this.leyendaField;
            }
            set
            {
                this.leyendaField = value;
            }
        }

        public string CanalMovimiento
        {
            get
            {
                return this.canalMovimientoField;
            }
            set
            {
                this.canalMovimientoField = value;
            }
        }
    }
}
