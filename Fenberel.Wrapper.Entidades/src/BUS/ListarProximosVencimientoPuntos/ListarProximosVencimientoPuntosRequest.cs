/*
 * Carries the request for upcoming point expirations, holding only a Datos from this namespace.
 * Nothing creates that Datos, so it stays null until the caller assigns one.
 */
namespace Fenberel.Wrapper.Entidades.BUS.ListarProximosVencimientoPuntos
{
    using System.Xml.Serialization;

    public class ListarProximosVencimientoPuntosRequest
    {
        private Datos datosField;

        public Datos Datos
        {
            get
            {
                return this.datosField;
            }
            set
            {
                this.datosField = value;
            }
        }
    }
}
