
/*
 * Holds a single marcaBastanteo string, null until set.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Juridica
{
    public class DatosComerciales
    {
        public string marcaBastanteo { get; set; }
    }
}
