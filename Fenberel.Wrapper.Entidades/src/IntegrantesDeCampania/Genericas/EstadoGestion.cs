/*
 * Holds a Codigo, which the constructor creates, plus a descripcion string that starts null.
 */
namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas
{
    public class EstadoGestion
    {
        public EstadoGestion()
        {
            codigo = new Codigo();
        }
        public Codigo codigo { get; set; }
        public string descripcion { get; set; }
    }
}
