/*
 * Name/parameter string pair whose two properties start null and are not validated.
 */
namespace Fenberel.Wrapper.Entidades
{
    public class DatosDeConfiguracion
    {
        public string Nombre { get; set; }
        public string Parametro { get; set; }
    }
}
