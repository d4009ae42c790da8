/*
 * One reason code and its description; ResultadoEvaluacion keeps a list of these under
 * MotivosDictamen.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class MotivosDictaman
    {
        public string Codigo { get; set; }
        public string Descripcion { get; set; }

        public MotivosDictaman() {
            Codigo = string.Empty;
            Descripcion = string.Empty;
        }
    }
}
