/*
 * Describes a claim's current sector: SectorNombre with its translation SectorTraduccion. Both
 * strings start null and are stored as given, with no check that the translation matches the name.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarReclamos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosReclamoSectorActual
    {
        private string sectorNombreField;

        private string sectorTraduccionField;

        public string SectorNombre
        {
            get
            {
                return this.sectorNombreField;
            }
            set
            {
                this.sectorNombreField = value;
            }
        }

        public string SectorTraduccion
        {
            get
            {
                return this.sectorTraduccionField;
            }
            set
            {
                this.sectorTraduccionField = value;
            }
        }
    }
}
