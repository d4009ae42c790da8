/*
 * Name/value pair sent for one line in an update request.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request
{
    public class Atributo
    {
        public string Nombre { get; set; }
        public string Valor { get; set; }

        public Atributo() { }
    }
}
