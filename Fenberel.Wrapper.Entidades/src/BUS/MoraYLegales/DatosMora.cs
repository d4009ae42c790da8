/*
 * Holds an arrears status as an estaEnMora flag plus an Informacion object with days and amounts,
 * which starts null.
 */
namespace Fenberel.Wrapper.Entidades.BUS.MoraYLegales
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMora
    {

        private DatosMoraInformacion informacionField;

        private bool estaEnMoraField;

        public DatosMoraInformacion Informacion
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
        /// This is written as an XML attribute named exactly estaEnMora. It is set separately from
        /// Informacion, so the flag can be true while Informacion is null.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool estaEnMora
        {
            get
            {
                return this.estaEnMoraField;
            }
            set
            {
                this.estaEnMoraField = value;
            }
        }
    }
}
