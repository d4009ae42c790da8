/*
 * Forms the second link of the benefit cost chain and holds only the cost's provider. Proveedor
 * starts null, so code reading Beneficio.Costos.Costo.Proveedor must check it before reading the
 * provider's fields.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMovimientoBeneficioCostosCosto
    {
        private DatosMovimientoBeneficioCostosCostoProveedor proveedorField;

        public DatosMovimientoBeneficioCostosCostoProveedor Proveedor
        {
            get
            {
                return this.proveedorField;
            }
            set
            {
                this.proveedorField = value;
            }
        }
    }
}
