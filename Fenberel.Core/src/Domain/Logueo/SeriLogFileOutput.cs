namespace Fenberel.Core.Domain.Logueo
{
    /// <summary>
    /// Which log file a logger writes to; SeriLogAppSetting picks the path setting from it.
    /// </summary>
    public enum SeriLogFileOutput
    {
        General,
        Auditoria,
        Asignacion,
        Dynatrace,
        ReglasDeAsignacion,
        ALL
    }
}
