/*
 * Wraps the array of accruals returned for upcoming expirations. The array starts null.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos
{
    using System.Xml.Serialization;

    public class ListarProximosVencimientoPuntosResponseDatos
    {
        private DatosAcumulacion[] acumulacionesField;

        /// <summary>
        /// Each item is written as an Acumulacion element inside the wrapper. IsNullable=false
        /// means null entries are omitted rather than written as nil.
        /// </summary>
        [System.Xml.Serialization.XmlArrayItemAttribute("Acumulacion", IsNullable = false)]
        public DatosAcumulacion[] Acumulaciones
        {
            get
            {
                return this.acumulacionesField;
            }
            set
            {
                this.acumulacionesField = value;
            }
        }
    }
}
