using System.ComponentModel;

namespace Fenberel.Wrapper.Entidades.Enums
{
    public enum TiposTarjetaEnum
    {
        /// <summary>
        /// None is 0, the default. Credito and Debito carry "creditcard" and "debitcard" in their
        /// Description.
        /// </summary>
        None,
        /// <summary>
        /// Tarjeta de Crédito
        /// </summary>
        [Description("creditcard")]
        Credito,
        /// <summary>
        /// Tarjeta de Debito
        /// </summary>
        [Description("debitcard")]
        Debito,
        Consolidado,
        Todos

    }
}
