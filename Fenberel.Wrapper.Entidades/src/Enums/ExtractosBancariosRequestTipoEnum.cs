using System.ComponentModel;

namespace Fenberel.Wrapper.Entidades.Enums
{
    /// <summary>
    /// None is 0, the default; TC and CA carry the user-facing names in their Description.
    /// </summary>
    public enum ExtractosBancariosRequestTipoEnum
    {
        /// <summary>
        /// Vacio
        /// </summary>
        None,
        /// <summary>
        /// Tarjeta de Crédito
        /// </summary>
        [Description("Tarjetas de Créditos")]
        TC,
        /// <summary>
        /// Cuentas
        /// </summary>
        [Description("Cuenta")]
        CA
    }
}
