/*
 * Describes a claim's channel, pairing CanalNombre with CanalTraduccion; both strings start null
 * and are stored unchanged. It shares this name-and-translation shape with seven sibling types,
 * but each is a distinct, non-interchangeable type.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarReclamos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosReclamoCanal
    {

        private string canalNombreField;

        private string canalTraduccionField;

        public string CanalNombre
        {
            get
            {
                return this.canalNombreField;
            }
            set
            {
                this.canalNombreField = value;
            }
        }

        public string CanalTraduccion
        {
            get
            {
                return this.canalTraduccionField;
            }
            set
            {
                this.canalTraduccionField = value;
            }
        }
    }
}
