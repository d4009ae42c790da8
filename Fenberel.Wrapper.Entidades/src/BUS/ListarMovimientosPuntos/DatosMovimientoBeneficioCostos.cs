/*
 * Acts as a single-member wrapper between a benefit and its cost. It holds one Costo, not a list,
 * so a benefit carries at most one cost entry here. Costo starts null.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMovimientoBeneficioCostos
    {
        private DatosMovimientoBeneficioCostosCosto costoField;

        public DatosMovimientoBeneficioCostosCosto Costo
        {
            get
            {
                return this.costoField;
            }
            set
            {
                this.costoField = value;
            }
        }
    }
}
