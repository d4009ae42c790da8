/*
 * Describes one product line in an offer-request reply. It holds the line id, the codes
 * CodSubsistema, CodProducto, CodSubproducto and CodModificador, the line's DatosOferta, and
 * untyped Roles and Domicilios. Properties wrap private fields, and the constructor gives every
 * reference member a non-null starting value.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class Linea
    {
        private string idLinea;
        private int codSubsistema;
        private string codProducto;
        private string codSubproducto;
        private string codModificador;

        private PideOferta.Genericas.DatosOferta datosOferta;

        private object roles;
        private object domicilios;

        public string IdLinea { get => idLinea; set => idLinea = value; }
        public int CodSubsistema { get => codSubsistema; set => codSubsistema = value; }
        public string CodProducto { get => codProducto; set => codProducto = value; }
        public string CodSubproducto { get => codSubproducto; set => codSubproducto = value; }
        public string CodModificador { get => codModificador; set => codModificador = value; }

        public DatosOferta DatosOferta { get => datosOferta; set => datosOferta = value; }

        public object Roles { get => roles; set => roles = value; }
        public object Domicilios { get => domicilios; set => domicilios = value; }

        public Linea()
        {
            IdLinea = string.Empty;
            CodSubsistema = 0;
            CodProducto = string.Empty;
            CodSubproducto = string.Empty;
            CodModificador = string.Empty;
            DatosOferta = new DatosOferta();

            // Roles and Domicilios are declared as object, so they start as bare object instances
            // and accept any value assigned later, such as a list.
            Roles = new object();
            Domicilios = new object();
        }
    }
}
