/*
 * Its constructor creates an empty DatosJuridica, so Datos is never null at first but all its
 * parts start null.
 */
namespace Fenberel.Wrapper.Entidades.BUS.InfoCliente
{
    public class EvaluarClienteJuridicaRequest
    {
        public EvaluarClienteJuridicaRequest()
        {
            this.Datos = new DatosJuridica();
        }

        public DatosJuridica Datos { get; set; }
    }
}
