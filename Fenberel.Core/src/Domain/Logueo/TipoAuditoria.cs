namespace Fenberel.Core.Domain.Logueo
{
    /// <summary>
    /// The body that DataLogExterno.ImprimirAuditoria writes.
    /// </summary>
    public enum TipoAuditoria
    {
        Busqueda,
        Fisica,
        Juridica,
        Producto
    }
}
