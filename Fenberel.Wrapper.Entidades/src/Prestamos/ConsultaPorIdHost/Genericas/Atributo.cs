/*
 * Name and value string pair; DatosOferta in this namespace keeps a list of these.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaPorIdHost.Genericas
{
    public class Atributo
    {
        public string Nombre { get; set; }
        public string Valor { get; set; }
    }
}
