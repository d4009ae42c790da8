/*
 * Lists outcome codes for service queries, each paired with a Spanish user message in a
 * Description attribute. Numbering comes in three runs: the first five members take 0 to 4
 * implicitly, two explicit codes sit at 101 and 102, and from 500 onward each member is one more
 * than the one before it. Several members share the same message text, so a message does not
 * identify a single member.
 */
using System.ComponentModel;

namespace Fenberel.Wrapper.Entidades.Enums
{
    /// <summary>
    /// Tipos de respuesta
    /// </summary>
    public enum TipoEventoEnum
    {
        /// <summary>
        /// La consulta procesó con éxito la respuesta y ésta posee información.
        /// </summary>
        [Description("La consulta se procesó con éxito.")]
        ExitosoConDatos,
        /// <summary>
        /// La consulta procesó con éxito la respuesta y ésta no posee información.
        /// </summary>
        [Description("No posee información para la consulta realizada.")]
        ExitosoSinDatos,
        /// <summary>
        /// No se procesa la consulta debido a un fallo en el contrato de datos del servicio.
        /// </summary>
        [Description("El servicio no está diponible.")]
        FalloEnServicio,
        /// <summary>
        /// No se recibió respuesta del servicio en el tiempo límite establecido.
        /// </summary>
        [Description("El servicio no está diponible.")]
        TimeOutEnServicio,
        /// <summary>
        /// Indica que hay un error en el contrato de datos del servicio.
        /// </summary>
        [Description("El servicio no está diponible.")]
        ErrorEnContrato,
        /// <summary>
        /// The explicit 101 leaves 5 to 100 unnamed, so ErrorEnContrato stays at 4 and casting any
        /// number in that gap gives a value matching no member.
        /// </summary>
        [Description("Cliente no adherido!.")]
        PuntosQuieroNoAdherido = 101,
        /// <summary>
        /// RolSoloLectura is 102, while ROL_SOLO_LECTURA and USUARIO_SOLO_TIENE_ROL_LECTURA carry
        /// the same message at 527 and 534, so a check on 102 alone does not match the other two.
        /// </summary>
        [Description("El usuario posee rol de solo lectura.")]
        RolSoloLectura = 102,
        /// <summary>
        /// Restarts the count at 500; every unassigned member below takes the previous value plus
        /// one, so AdvertenciaRol is 501 and ConexionServicio is 502.
        /// </summary>
        [Description("El registro no se logro localiza en la entidad requerida.")]
        RegistroNoLocalizadoEnEntidad = 500,
        [Description("El usuario no posee el rol requerido.")]
        AdvertenciaRol,
        [Description("No se pudo establecer la conexión con el servicio.")]
        ConexionServicio,
        [Description("Ocurrió un error en la ejecución del servicio.")]
        ERROR_EJECUCION,
        [Description("Los parámetros informados no son válidos.")]
        ERROR_PARAMETROS_INVALIDOS,
        [Description("Ocurrió una excepción interna.")]
        EXCEPCION_INTERNA,
        [Description("Ocurrió un error al procesar la solicitud.")]
        EXCEPCION_REDIS,
        /// <summary>
        /// Error is 507 and shares its message with EXCEPCION_REDIS at 506.
        /// </summary>
        [Description("Ocurrió un error al procesar la solicitud.")]
        Error,
        [Description("El servicio informó un error de negocio.")]
        ErrorDeNegocio,
        [Description("Ocurrió un error interno.")]
        ErrorInterno,
        [Description("La respuesta del servicio contiene errores.")]
        ErrorResponsePOM,
        [Description("Ocurrió un error técnico.")]
        ErrorTecnico,
        [Description("La respuesta del servicio no es válida.")]
        ErrorValidacionServicio,
        [Description("No se encontró el registro solicitado.")]
        Error_NoEncontrado,
        [Description("No hay resultados para la consulta realizada.")]
        InformativoNoHayResultados,
        [Description("La persona no existe en CRM.")]
        LA_PERSONA_NO_EXISTE_EN_CRM,
        [Description("El servicio informó un error.")]
        MaquinaResponsable,
        [Description("No hay ofertas para la persona.")]
        NO_HAY_OFERTAS,
        [Description("El servicio externo no responde.")]
        NO_RESPONDE_API_EXTERNA,
        [Description("No hay operaciones para la consulta realizada.")]
        Negocio,
        [Description("No se encontró información.")]
        NoEncontrado,
        [Description("El servicio no responde.")]
        NoResponde,
        [Description("El servicio no está disponible.")]
        No_Esta_Disponible,
        [Description("Ocurrió un error interno.")]
        OCURRIO_UN_ERROR_INTERNO,
        /// <summary>
        /// OK works out to 524 by counting on from 500; inserting a member anywhere above it in
        /// this run shifts OK and every later number by one, which changes any stored or sent
        /// numeric value.
        /// </summary>
        [Description("La operación se realizó con éxito.")]
        OK,
        [Description("El contrato de puntos está cancelado.")]
        PuntosQuieroContratoCancelado,
        [Description("La información de puntos no está disponible.")]
        PuntosQuieroInformacionNoDisponible,
        [Description("El usuario posee rol de solo lectura.")]
        ROL_SOLO_LECTURA,
        [Description("No se pudo obtener la información, refresque la pantalla.")]
        RefrescarPantalla,
        [Description("El servicio no informó un resultado exitoso.")]
        ResultadoOKNoInformado,
        [Description("El servicio informó un error.")]
        Servicio,
        [Description("No hay comunicación con el servicio.")]
        ServicioIncomunicado,
        [Description("El servicio no devolvió información.")]
        ServicioVacio,
        /// <summary>
        /// SinDatos, at 533, has the same text as ExitosoSinDatos at 1, so two distinct codes show
        /// users the same message.
        /// </summary>
        [Description("No posee información para la consulta realizada.")]
        SinDatos,
        [Description("El usuario posee rol de solo lectura.")]
        USUARIO_SOLO_TIENE_ROL_LECTURA,
        [Description("La oferta está vencida.")]
        VENCIDO,
        [Description("La consulta se realizó con advertencias.")]
        Warning,
        /// <summary>
        /// As the last member WrapperCommunicationFailed is 537, the highest value in the enum.
        /// </summary>
        [Description("Falló la comunicación con el servicio.")]
        WrapperCommunicationFailed

    }
}
