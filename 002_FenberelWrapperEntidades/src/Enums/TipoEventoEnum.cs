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
        [Description("El servicio no está diponible.")]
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
        /// The five members above take implicit values 0 to 4. Inserting or reordering before this
        /// point shifts those numbers; the explicit values below stay fixed. Each Description is
        /// the message text shown for that outcome.
        /// </summary>
        [Description("Cliente no adherido!.")]
        PuntosQuieroNoAdherido = 101,
        [Description("El usuario posee rol de solo lectura.")]
        RolSoloLectura = 102,
        [Description("El registro no se logro localiza en la entidad requerida.")]
        RegistroNoLocalizadoEnEntidad = 500

    }
}
