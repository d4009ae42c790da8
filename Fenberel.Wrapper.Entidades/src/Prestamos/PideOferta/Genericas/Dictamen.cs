/*
 * Code and description of an evaluation result; both strings start empty.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class Dictamen
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }

        public Dictamen() {
            Codigo = string.Empty;
            Descripcion = string.Empty;
        }
    }
}
