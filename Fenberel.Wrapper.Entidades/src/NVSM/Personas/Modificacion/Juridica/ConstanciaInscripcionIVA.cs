
/*
 * The same desde and hasta string pair as the Ganancias class, for IVA.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Juridica
{
    public class ConstanciaInscripcionIVA
    {
        public string desdeInscripcionIVA { get; set; }
        public string hastaInscripcionIVA { get; set; }
    }
}
