
/*
 * Every field except jurisdiccion is a plain string, dates included, so no format is checked.
 * jurisdiccion is a CodigoJurisdiccionInscripcion that stays null until set.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Juridica
{
    public class Datosorganizacion
    {
        public string folioLibroTomo { get; set; }
        public CodigoJurisdiccionInscripcion jurisdiccion { get; set; }
        public string fechaInscripcion { get; set; }
        public string numeroInscripcion { get; set; }
        public string fechaVencimientoSociedad { get; set; }
    }
}
