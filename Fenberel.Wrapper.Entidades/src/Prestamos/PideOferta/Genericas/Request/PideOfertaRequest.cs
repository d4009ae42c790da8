/*
 * Outgoing offer request: a personaId plus the PideOfertaRequestBody that goes with it.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas.Request
{
    public class PideOfertaRequest
    {
        public string personaId { get; set; }
        public PideOfertaRequestBody requestBody { get; set; }
    }
}
