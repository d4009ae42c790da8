/*
 * Gives four members explicit consecutive values from 803750000 to 803750003, each labelled in
 * Spanish through a Description attribute.
 */
using System.ComponentModel;

namespace Fenberel.Wrapper.Entidades.Enums
{
    public enum TipoGestionDeAprobacionEnum
    {
        [Description("Autorización TAM")]
        AutorizacionTAM = 803750000,
        [Description("Blanqueo de Pin")]
        BlanqueoDePIN = 803750001,
        [Description("Canales digitales")]
        Canales_digitales = 803750002,
        [Description("Presolicitud de datos personales")]
        PresolicitudDeDatosPersonales = 803750003
    }
}
