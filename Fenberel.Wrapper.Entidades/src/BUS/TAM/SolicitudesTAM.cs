/*
 * Holds a TAM request's idTAM, idHost, estado and motivoRechazo, all as strings. Here idHost is a
 * string, unlike the long IdHost in DatosComunesJuridica.
 */
namespace Fenberel.Wrapper.Entidades.BUS.TAM
{
    public class SolicitudesTAM
    {
        public string idTAM { get; set; }
        public string idHost { get; set; }
        public string estado { get; set; }
        public string motivoRechazo { get; set; }

    }
}
