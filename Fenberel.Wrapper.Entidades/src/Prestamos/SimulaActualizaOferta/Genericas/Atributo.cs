/*
 * Name/value pair on an updated offer line; both strings start null.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas
{
    public class Atributo
    {
        public string Nombre { get; set; }
        public string Valor { get; set; }

        public Atributo() { }
    }
}
