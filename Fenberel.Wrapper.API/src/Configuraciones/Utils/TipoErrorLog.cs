namespace Fenberel.Wrapper.API.Configuraciones.Utils
{
    /// <summary>
    /// Level of a controller's log entry.
    /// </summary>
    public enum TipoErrorLog
    {
        INFO,
        ERROR
    }
}
