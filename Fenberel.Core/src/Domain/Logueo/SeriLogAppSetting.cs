/*
 * Loads Serilog file-sink settings from configuration for one output kind. Only the path format
 * depends on the kind; the other values come from the same keys for every kind. All values are
 * read once in the constructor through Configuracion.Obtener. The file size limit combines a
 * number with a "KB" or "MB" unit.
 */
namespace Fenberel.Core.Domain.Logueo
{
    using System;
    using Fenberel.Core.Helpers;
    using Serilog;

    public class SeriLogAppSetting
    {
        private const int CONVERSION_VALUE_KB = 1024;  // number of bytes in a kilobyte
        private const int CONVERSION_VALUE_MB = 1048576; // number of bytes in a megabyte

        public SeriLogAppSetting(SeriLogFileOutput logFileOutput)
        {
            // General and ALL share "pathFormatGeneral". A kind without a case leaves pathFormat
            // null.
            switch (logFileOutput)
            {
                case SeriLogFileOutput.General:
                case SeriLogFileOutput.ALL:
                    this.pathFormat = Configuracion.Obtener<string>("pathFormatGeneral");
                    break;
                case SeriLogFileOutput.Auditoria:
                    this.pathFormat = Configuracion.Obtener<string>("pathFormatAuditoria");
                    break;
                case SeriLogFileOutput.Asignacion:
                    this.pathFormat = Configuracion.Obtener<string>("pathFormatAsignacion");
                    break;
            }

            this.shared = Configuracion.Obtener<bool>("shared");
            this.flushToDiskInterval = Configuracion.Obtener<int>("flushToDiskInterval");
            this.rollOnFileSizeLimit = Configuracion.Obtener<bool>("rollOnFileSizeLimit");
            this.bufferSize = Configuracion.Obtener<int>("bufferSize");
            this.blockWhenFull = Configuracion.Obtener<bool>("blockWhenFull");
            this.Application = Configuracion.Obtener<string>("Application");
            this.Version = Configuracion.Obtener<string>("Version");
            // Enum.Parse is case-sensitive by default and throws ArgumentException on an unknown
            // name: "Day" parses, "day" makes the constructor throw.
            this.rollingInterval = (RollingInterval)Enum.Parse(typeof(RollingInterval), Configuracion.Obtener<string>("rollingInterval"));
            // The configured number and unit are combined into bytes by ConvertSize.
            this.fileSizeLimitBytes = this.ConvertSize(Configuracion.Obtener<int>("fileSizeLimitBytes"), Configuracion.Obtener<string>("fileSizeLimitBytesType"));
        }

        public string pathFormat { get; set; }

        public bool shared { get; set; }

        public int flushToDiskInterval { get; set; }

        public long fileSizeLimitBytes { get; set; }

        public bool rollOnFileSizeLimit { get; set; }

        public RollingInterval rollingInterval { get; set; }

        public int bufferSize { get; set; }

        public bool blockWhenFull { get; set; }

        public string Application { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// Only exact "KB" or "MB" use the value: 10 with "KB" gives 10240, and 5 with "MB" gives
        /// 5242880. Any other unit, "kb" or null included, gives 1048576 regardless of value, so
        /// 500 with "kb" yields 1 MB.
        /// </summary>
        private long ConvertSize(int value, string type)
        {
            try
            {
                switch (type)
                {
                    case "KB":
                        return value * CONVERSION_VALUE_KB;
                    case "MB":
                        return value * CONVERSION_VALUE_MB;
                    default:
                        return CONVERSION_VALUE_MB;
                }
            }
            catch (Exception)
            {
                return CONVERSION_VALUE_MB;
            }
        }
    }
}
