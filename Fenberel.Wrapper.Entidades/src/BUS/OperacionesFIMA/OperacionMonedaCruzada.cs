/*
 * Holds BoletaStockOperaciones as an object, so any value can be stored; it is null until set, and
 * readers must test its runtime type.
 */
namespace Fenberel.Wrapper.Entidades.BUS.OperacionesFIMA
{
    public class OperacionMonedaCruzada
    {
        private object boletaStockOperacionesField;

        public object BoletaStockOperaciones
        {
            get
            {
                return this.boletaStockOperacionesField;
            }
            set
            {
                this.boletaStockOperacionesField = value;
            }
        }
    }
}
