/*
 * Describes a claim's medium: MedioNombre and MedioTraduccion, strings stored unchanged and null
 * until set. Nothing here fills either one from the other when one is missing.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarReclamos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosReclamoMedio
    {

        private string medioNombreField;

        private string medioTraduccionField;

        public string MedioNombre
        {
            get
            {
                return this.medioNombreField;
            }
            set
            {
                this.medioNombreField = value;
            }
        }

        public string MedioTraduccion
        {
            get
            {
                return this.medioTraduccionField;
            }
            set
            {
                this.medioTraduccionField = value;
            }
        }
    }
}
