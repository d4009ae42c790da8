/*
 * The same desde and hasta string pair again, for Monotributo, with no format enforced.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Juridica
{
    public class ConstanciaInscripcionMonotributo
    {
        public string desdeInscripcionMonotributo { get; set; }
        public string hastaInscripcionMonotributo { get; set; }
    }
}
