/*
 * Holds the source product of a points movement through a single identifier object. IdProductoNV
 * starts null and must be checked before its account number or subsystem code is read.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMovimientoProductoOrigen
    {

        private DatosMovimientoProductoOrigenIdProductoNV idProductoNVField;

        public DatosMovimientoProductoOrigenIdProductoNV IdProductoNV
        {
            get
            {
                return this.idProductoNVField;
            }
            set
            {
                this.idProductoNVField = value;
            }
        }
    }
}
