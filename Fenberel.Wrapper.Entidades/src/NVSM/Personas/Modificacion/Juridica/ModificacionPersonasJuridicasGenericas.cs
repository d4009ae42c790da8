/*
 * Declares the certificate date ranges used by the Juridica root, one class per tax regime, each
 * with a desde and a hasta string. Their members match the Fisica versions, but they are distinct
 * types, so a value cannot be assigned across namespaces without copying it.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Juridica
{
    public class ConstanciaInscripcionGanancias
    {
        public string desdeInscripcionGanancias { get; set; }
        public string hastaInscripcionGanancias { get; set; }
    }

    public class ConstanciaInscripcionMonotributo
    {
        public string desdeInscripcionMonotributo { get; set; }
        public string hastaInscripcionMonotributo { get; set; }
    }

    public class ConstanciaInscripcionIVA
    {
        public string desdeInscripcionIVA { get; set; }
        public string hastaInscripcionIVA { get; set; }
    }
}
