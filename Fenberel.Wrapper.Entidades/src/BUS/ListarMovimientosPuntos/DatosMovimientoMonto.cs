/*
 * Holds a movement's money amount as one element: the currency is an attribute and the number is
 * the element text. For example, <Monto moneda="X">150.25</Monto> yields moneda "X" and Value
 * 150.25.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMovimientoMonto
    {
        private string monedaField;

        private decimal valueField;

        /// <summary>
        /// The lower-case name is the XML attribute name, so renaming the property changes the XML
        /// it reads and writes.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string moneda
        {
            get
            {
                return this.monedaField;
            }
            set
            {
                this.monedaField = value;
            }
        }

        /// <summary>
        /// XmlText maps the element's text to this decimal. The text uses the culture-invariant XML
        /// number format, with a dot as the separator.
        /// </summary>
        [System.Xml.Serialization.XmlTextAttribute()]
        public decimal Value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
}
