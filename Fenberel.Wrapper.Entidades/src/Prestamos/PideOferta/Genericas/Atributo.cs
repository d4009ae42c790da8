/*
 * Name/value pair for an offer attribute; both strings start empty rather than null.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class Atributo
    {
        public string Nombre { get; set; }
        public string Valor { get; set; }

        public Atributo()
        {
            Nombre = string.Empty;
            Valor = string.Empty;
        }
    }
}
