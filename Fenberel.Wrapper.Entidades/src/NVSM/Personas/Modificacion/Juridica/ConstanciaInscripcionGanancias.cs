/*
 * Holds the desde and hasta values as unchecked strings, each null until set.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Juridica
{
    public class ConstanciaInscripcionGanancias
    {
        public string desdeInscripcionGanancias { get; set; }
        public string hastaInscripcionGanancias { get; set; }
    }
}
