/*
 * Describes one points movement as a set of codes and texts plus five nested objects: dates,
 * source product, money amount, points and benefit. Datos.Movimientos holds a list of these. This
 * class creates none of the nested objects, so Fechas, ProductoOrigen, Monto, Puntos and Beneficio
 * each start null. Code reaching into any of them must check for null first.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMovimiento
    {
        private string idField;

        /// <summary>
        /// Fechas, ProductoOrigen, Monto, Puntos and Beneficio are separate classes, and each one's
        /// members start at their defaults.
        /// </summary>
        private DatosMovimientoFechas fechasField;

        private string tipoField;

        private string subTipoField;

        private string motivoField;

        private string leyendaField;

        /// <summary>
        /// This is typed object rather than string, so whatever is assigned or deserialized is
        /// stored as it is. Callers must check its runtime type before using it.
        /// DatosAcumulacionPromocionTransaccion types the same field as string, so copying a value
        /// from here into that class needs a cast or conversion.
        /// </summary>
        private object canalMovimientoField;

        private DatosMovimientoProductoOrigen productoOrigenField;

        private DatosMovimientoMonto montoField;

        private DatosMovimientoPuntos puntosField;

        private DatosMovimientoBeneficio beneficioField;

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

        public DatosMovimientoFechas Fechas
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
        /// Tipo, SubTipo, Motivo and Leyenda are free strings. This class defines no allowed values
        /// for them and stores each as given.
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

        public object CanalMovimiento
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

        public DatosMovimientoProductoOrigen ProductoOrigen
        {
            get
            {
                return this.productoOrigenField;
            }
            set
            {
                this.productoOrigenField = value;
            }
        }

        public DatosMovimientoMonto Monto
        {
            get
            {
                return this.montoField;
            }
            set
            {
                this.montoField = value;
            }
        }

        public DatosMovimientoPuntos Puntos
        {
            get
            {
                return this.puntosField;
            }
            set
            {
                this.puntosField = value;
            }
        }

        public DatosMovimientoBeneficio Beneficio
        {
            get
            {
                return this.beneficioField;
            }
            set
            {
                this.beneficioField = value;
            }
        }
    }
}
