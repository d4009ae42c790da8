/*
 * Holds the sales-channel part of a request as three independent values: a channel code, a branch
 * number and a point of sale. DatosJuridica.CanalVenta points here, and nothing checks any of the
 * values.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{
    public class CanalVenta
    {
        private string codigoCanalField;

        /// <summary>
        /// This is an int, so it cannot be null and an unset branch reads as 0.
        /// </summary>
        private int numeroSucursalField;

        private string puntoVentaField;

        public string CodigoCanal
        {
            get
            {
                return codigoCanalField;
            }
            set
            {
                codigoCanalField = value;
            }
        }

        public string PuntoVenta
        {
            get
            {
                return puntoVentaField;
            }
            set
            {
                puntoVentaField = value;
            }
        }

        public int NumeroSucursal
        {
            get
            {
                return numeroSucursalField;
            }
            set
            {
                numeroSucursalField = value;
            }
        }
    }

}
