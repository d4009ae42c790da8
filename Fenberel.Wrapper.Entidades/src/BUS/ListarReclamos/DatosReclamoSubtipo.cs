/*
 * Describes a claim's subtype, pairing SubtipoNombre with SubtipoTraduccion as strings that start
 * null. It is stored next to DatosReclamoTipologia, and nothing here checks that a subtype fits
 * the typology.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarReclamos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosReclamoSubtipo
    {

        private string subtipoNombreField;

        private string subtipoTraduccionField;

        public string SubtipoNombre
        {
            get
            {
                return this.subtipoNombreField;
            }
            set
            {
                this.subtipoNombreField = value;
            }
        }

        public string SubtipoTraduccion
        {
            get
            {
                return this.subtipoTraduccionField;
            }
            set
            {
                this.subtipoTraduccionField = value;
            }
        }
    }
}
