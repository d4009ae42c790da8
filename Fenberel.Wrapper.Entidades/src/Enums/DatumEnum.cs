/*
 * Lists data categories as enum members whose values count up from zero in declaration order;
 * every member after None carries a Description text made of "data" followed by its own name, such
 * as Prestamos with "dataPrestamos".
 */
using System.ComponentModel;

namespace Fenberel.Wrapper.Entidades.Enums
{
    public enum DatumEnum
    {
        /// <summary>
        /// None takes value 0, the default of an unset field, and has no Description attribute, so
        /// reading its text finds nothing.
        /// </summary>
        None,
        [Description("dataPrestamos")]
        Prestamos,
        [Description("dataPrestamosMovimientos")]
        PrestamosMovimientos,
        [Description("dataTarjetas")]
        Tarjetas,
        [Description("dataTarjetasMovimientos")]
        TarjetasMovimientos,
        [Description("dataTarjetasDebitoMovimientos")]
        TarjetasDebitoMovimientos,
        [Description("dataCuentas")]
        Cuentas,
        [Description("dataCuentasDetalle")]
        CuentasDetalle,
        [Description("dataCuentasMovimientos")]
        CuentasMovimientos,
        [Description("dataTenencias")]
        Tenencias,
        [Description("dataSeguimientoDeEntrega")]
        SeguimientoDeEntrega,
        [Description("dataActividades")]
        Actividades,
        [Description("dataCotizaciones")]
        Cotizaciones,
        [Description("dataCajaSeguridad")]
        CajaSeguridad,
        [Description("dataPlazoFijo")]
        PlazoFijo,
        [Description("dataTokenResponseError")]
        TokenResponseError,
        [Description("dataInfoRelevante")]
        InfoRelevante,
        [Description("dataIntegrantesDeCampania")]
        IntegrantesDeCampania,
        [Description("dataRespuestaCampania")]
        RespuestaCampania,
        /// <summary>
        /// As the last member it takes 19; adding a member anywhere earlier shifts this number.
        /// </summary>
        [Description("dataIntegrantesDeCampaniaPorOficial")]
        IntegrantesDeCampaniaPorOficial
    }
}
