/*
 * Describes a claim's state, holding the state name and its translation as two strings. Nothing
 * links the pair, so a name with a null translation, or the reverse, is kept as given.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarReclamos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosReclamoEstado
    {

        private string estadoNombreField;

        private string estadoTraduccionField;

        public string EstadoNombre
        {
            get
            {
                return this.estadoNombreField;
            }
            set
            {
                this.estadoNombreField = value;
            }
        }

        public string EstadoTraduccion
        {
            get
            {
                return this.estadoTraduccionField;
            }
            set
            {
                this.estadoTraduccionField = value;
            }
        }
    }
}
