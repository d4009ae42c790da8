/*
 * Identifies a movement's source product by an account number kept as a string and an integer
 * subsystem code.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarMovimientosPuntos
{
    using System.Xml.Serialization;

    [System.Serializable()]
    public class DatosMovimientoProductoOrigenIdProductoNV
    {

        private string numeroCuentaField;

        /// <summary>
        /// This is an int, so a missing code reads as 0, and a code sent as "007" is held as 7.
        /// </summary>
        private int codigoSubsistemaField;

        public string NumeroCuenta
        {
            get
            {
                return this.numeroCuentaField;
            }
            set
            {
                this.numeroCuentaField = value;
            }
        }
        
        public int CodigoSubsistema
        {
            get
            {
                return this.codigoSubsistemaField;
            }
            set
            {
                this.codigoSubsistemaField = value;
            }
        }
    }
}
