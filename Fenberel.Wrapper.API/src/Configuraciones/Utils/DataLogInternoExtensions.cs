using Fenberel.Core.Domain.Logueo;
using Serilog.Events;

namespace Fenberel.Wrapper.API.Configuraciones.Utils
{
    public static class DataLogInternoExtensions
    {
        /// <summary>
        /// Writes the entry at the Serilog level of the TipoErrorLog: INFO as Information, ERROR as
        /// Error.
        /// </summary>
        public static void SetDataLog(this DataLogInterno dataLog, string informacion, TipoErrorLog tipo)
        {
            dataLog.SetDataLog(informacion, tipo == TipoErrorLog.ERROR ? LogEventLevel.Error : LogEventLevel.Information);
        }
    }
}
