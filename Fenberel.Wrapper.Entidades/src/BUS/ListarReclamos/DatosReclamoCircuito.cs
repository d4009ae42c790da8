/*
 * Describes a claim's circuit: CircuitoNombre and its translated text CircuitoTraduccion, both
 * plain strings that start null. DatosReclamo.Circuito also starts null, so reading either value
 * needs a check on the descriptor first.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarReclamos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosReclamoCircuito
    {

        private string circuitoNombreField;

        private string circuitoTraduccionField;

        public string CircuitoNombre
        {
            get
            {
                return this.circuitoNombreField;
            }
            set
            {
                this.circuitoNombreField = value;
            }
        }

        public string CircuitoTraduccion
        {
            get
            {
                return this.circuitoTraduccionField;
            }
            set
            {
                this.circuitoTraduccionField = value;
            }
        }
    }
}
