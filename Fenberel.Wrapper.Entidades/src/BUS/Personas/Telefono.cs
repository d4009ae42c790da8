/*
 * Phone entry for the create-person requests. The constructor creates Basico so its fields can be
 * assigned directly, number parts are strings that keep leading zeros, and Celular defaults to
 * false.
 */
namespace Fenberel.Wrapper.Entidades.BUS.Personas
{
    public class Telefono
    {
        public Telefono()
        {
            Basico = new Basico();
        }
        public string CodigoUso { get; set; }
        public Basico Basico { get; set; }
        public string UsoBanco { get; set; }
    }
    public class Basico
    {
        public bool Celular { get; set; }
        public string CodigoPais { get; set; }
        public string CodigoArea { get; set; }
        public string Numero { get; set; }
        public string Interno { get; set; }
    }
}
