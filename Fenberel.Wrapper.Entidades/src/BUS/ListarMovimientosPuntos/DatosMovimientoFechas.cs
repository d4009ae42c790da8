/*
 * Holds a movement's creation and processing timestamps as non-nullable DateTime values. A
 * timestamp that was never set reads as DateTime.MinValue instead of null, so callers cannot tell
 * it apart from an explicit minimum value.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMovimientoFechas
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
