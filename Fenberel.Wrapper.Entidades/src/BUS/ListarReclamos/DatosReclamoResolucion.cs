/*
 * Describes a claim's resolution: a resolution name and its translation as strings.
 * DatosReclamo.Resolucion is a separate reference that starts null, so a claim without one has no
 * such object rather than an empty one.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarReclamos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosReclamoResolucion
    {
        private string resolucionNombreField;

        private string resolucionTraduccionField;

        public string ResolucionNombre
        {
            get
            {
                return this.resolucionNombreField;
            }
            set
            {
                this.resolucionNombreField = value;
            }
        }

        public string ResolucionTraduccion
        {
            get
            {
                return this.resolucionTraduccionField;
            }
            set
            {
                this.resolucionTraduccionField = value;
            }
        }
    }
}
