/*
 * Describes a claim's typology: TipologiaNombre and TipologiaTraduccion, two strings that stay
 * null until set. It has the same shape as the other claim descriptors but is its own type, so it
 * cannot be assigned to, for example, DatosReclamo.Subtipo.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarReclamos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosReclamoTipologia
    {

        private string tipologiaNombreField;

        private string tipologiaTraduccionField;

        public string TipologiaNombre
        {
            get
            {
                return this.tipologiaNombreField;
            }
            set
            {
                this.tipologiaNombreField = value;
            }
        }

        public string TipologiaTraduccion
        {
            get
            {
                return this.tipologiaTraduccionField;
            }
            set
            {
                this.tipologiaTraduccionField = value;
            }
        }
    }
}
