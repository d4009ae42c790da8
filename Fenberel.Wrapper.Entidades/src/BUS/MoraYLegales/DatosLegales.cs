/*
 * Holds a legal status as an estaEnLegales flag plus an Informacion object with the details, which
 * starts null.
 */
namespace Fenberel.Wrapper.Entidades.BUS.MoraYLegales
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosLegales
    {

        private DatosLegalesInformacion informacionField;

        private bool estaEnLegalesField;

        public DatosLegalesInformacion Informacion
        {
            get
            {
                return this.informacionField;
            }
            set
            {
                this.informacionField = value;
            }
        }

        /// <summary>
        /// This is written as an XML attribute named exactly estaEnLegales. The flag and
        /// Informacion are set independently, so a true flag with null details, or details with a
        /// false flag, is accepted.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool estaEnLegales
        {
            get
            {
                return this.estaEnLegalesField;
            }
            set
            {
                this.estaEnLegalesField = value;
            }
        }
    }
}
