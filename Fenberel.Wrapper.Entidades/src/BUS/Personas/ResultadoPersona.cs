/*
 * Outcome carried in CrearPersonaResponse.Resultado; Valido starts false and stays false until
 * set.
 */
namespace Fenberel.Wrapper.Entidades.BUS.Personas
{
    public class ResultadoPersona
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }
        public string MessageId { get; set; }
        public bool Valido { get; set; } = false;

    }
}
