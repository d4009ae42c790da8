/*
 * Role on a solicitud Linea, made of a role id, an IdHost, a role code and a role name, all
 * strings.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaSolicitudPorIdHost.Genericas
{
    public class Role
    {
        public string RolId { get; set; }
        public string IdHost { get; set; }
        public string CodigoRol { get; set; }
        public string NombreRol { get; set; }
    }
}
