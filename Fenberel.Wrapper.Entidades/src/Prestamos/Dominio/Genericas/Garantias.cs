/*
 * A single Garantias entry, with Garantia, Codigo and Nombre all held as strings.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas
{
    public class Garantias
    {
        public string Garantia { get; set; }
        public string Codigo { get; set; }
        public string Nombre { get; set; }

        public Garantias() { }
    }
}
