/*
 * Holds the creation and processing timestamps of a promotion transaction. Both are non-nullable
 * DateTime values, so an unset value reads as DateTime.MinValue. It mirrors DatosMovimientoFechas
 * but is a distinct type in another namespace.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos
{
    using System;
    using System.Xml.Serialization;

    [Serializable()]
    public class DatosAcumulacionPromocionTransaccionFechas
    {

        private System.DateTime creacionField;

        private System.DateTime procesamientoField;

        public System.DateTime Creacion
        {
            get
            {
                return this.creacionField;
            }
            set
            {
                this.creacionField = value;
            }
        }

        public System.DateTime Procesamiento
        {
            get
            {
                return this.procesamientoField;
            }
            set
            {
                this.procesamientoField = value;
            }
        }
    }
}
