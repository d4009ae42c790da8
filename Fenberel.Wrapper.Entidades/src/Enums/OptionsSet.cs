using System.ComponentModel;

namespace Fenberel.Wrapper.Entidades.Enums
{
    /// <summary>
    /// OptionSet Set
    /// </summary>
    public static class OptionsSet
    {
        /// <summary>
        /// Numbers are CRM option set values and must match those stored in CRM. The Description
        /// holds the "1"/"0" string tied to each option.
        /// </summary>
        public enum MarcaPracticaAjuste
        {
            /// <summary>
            /// Se empieza a practicar
            /// </summary>
            [Description("1")]
            PracticaAjuste = 803750000,
            /// <summary>
            /// No practica los ajuste
            /// </summary>
            [Description("0")]
            NoPractica = 803750001
        }
    }
}
