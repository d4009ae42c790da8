/*
 * One selectable option, holding ValorAtributo, DescripcionAtributo and ValorAtributoPadre as
 * strings.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas
{
    public class Opcione
    {
        public string ValorAtributo { get; set; }
        public string DescripcionAtributo { get; set; }
        public string ValorAtributoPadre { get; set; }

        public Opcione() { }
    }
}
