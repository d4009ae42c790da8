/*
 * Writes audit and plain entries to files through Serilog, building a new logger for each write
 * and closing it afterwards. A caller fills the public fields (dataLog, Body, PersonaFisica,
 * PersonaJuridica or Producto) and then calls one of the Imprimir methods, which checks the
 * configured path key first. Loggers come from Misc.ConfigurarLoggerJson, either by output kind or
 * by path and size limit. Closing goes through the static Serilog Log class, so the global logger
 * is shared state touched by every write.
 */
namespace Fenberel.Core.Domain.Logueo
{
    using System;
    using Fenberel.Core.Domain.Logueo.Auditoria;
    using Fenberel.Core.Helpers;
    using Serilog;
    using Serilog.Events;
    public class DataLogExterno
    {
        public DataLog dataLog;
        public BusquedaPersonas Body;
        public PersonaFisica PersonaFisica;
        public PersonaJuridica PersonaJuridica;
        public LogDataCuenta Producto;
        public SeriLogFileOutput SeriLogFileOutput;
        /// <summary>
        /// pathLog holds a configuration key, not a path, and each write resolves it through
        /// Configuracion.Obtener again.
        /// </summary>
        private string pathLog;

        /// <summary>
        /// SeriLogFileOutput is left at the enum's default value here, so Imprimir() takes its
        /// non-Auditoria branch unless the field is set later.
        /// </summary>
        public DataLogExterno(string _pathLog)
        {
            this.pathLog = _pathLog;
        }

        public DataLogExterno(SeriLogFileOutput seriLogFileOutput)
        {
            this.SeriLogFileOutput = seriLogFileOutput;
            // The Auditoria constructor always checks the "pathFormatAuditoria" key.
            this.pathLog = "pathFormatAuditoria";
        }

        public ILogger Logueo { get; set; }

        public void Imprimir()
        {
            // When the key resolves to null or empty, nothing is written and no error is raised.
            // dataLog must be set, or getData throws NullReferenceException.
            if (!string.IsNullOrEmpty(Configuracion.Obtener<string>(pathLog)))
            {
                if (this.SeriLogFileOutput == SeriLogFileOutput.Auditoria)
                {
                    this.Logueo = Misc.ConfigurarLoggerJson(SeriLogFileOutput.Auditoria);
                }
                else
                {
                    // For outputs other than Auditoria the file path comes from "path_log_audit",
                    // not from pathLog, and the size limit from "log_size_KB".
                    this.Logueo = Misc.ConfigurarLoggerJson(Configuracion.Obtener<string>("path_log_audit"), Configuracion.Obtener<long>("log_size_KB"), string.Empty);
                }

                this.Logueo.Information(this.dataLog.getData());
                this.Dispose(this.Logueo);
            }
        }

        /// <summary>
        /// Unlike Imprimir(), a missing path throws here. Levels without a case, such as Debug and
        /// Fatal, write nothing, but the logger is still built and closed.
        /// </summary>
        public void Imprimir(string mensaje, LogEventLevel logEventLevel = LogEventLevel.Information, Exception excepcion = null)
        {
            if (string.IsNullOrEmpty(Configuracion.Obtener<string>(pathLog)))
            {
                throw new Exception("No se ha configurado el path de log: " + this.pathLog);
            }

            this.Logueo = Misc.ConfigurarLoggerJson(Configuracion.Obtener<string>(this.pathLog), Configuracion.Obtener<long>("log_size_KB"), "");
            switch (logEventLevel)
            {
                case LogEventLevel.Information:
                {
                    this.Logueo.Information(mensaje);
                    break;
                }

                case LogEventLevel.Error:
                {
                    this.Logueo.Error(excepcion, mensaje);
                    break;
                }

                case LogEventLevel.Warning:
                {
                    this.Logueo.Warning(excepcion, mensaje);
                    break;
                }

                case LogEventLevel.Verbose:
                {
                    this.Logueo.Verbose(excepcion, mensaje);
                    break;
                }
            }

            this.Dispose(this.Logueo);
        }

        public void ImprimirAuditoria(TipoAuditoria tipo)
        {
            if (!string.IsNullOrEmpty(Configuracion.Obtener<string>(pathLog)))
            {
                this.Logueo = Misc.ConfigurarLoggerJson(SeriLogFileOutput.Auditoria);
                switch (tipo)
                {
                    case TipoAuditoria.Busqueda:
                        this.Logueo.Information("Auditoria de Lectura: {@Type}, {@Header}, {@Body}", this.dataLog.Header.ACCION.ToUpper(), this.dataLog.Header, this.Body);
                        break;
                    case TipoAuditoria.Fisica:
                        this.Logueo.Information("Auditoria de Lectura: {@Type}, {@Header}, {@Body}", this.dataLog.Header.ACCION.ToUpper(), this.dataLog.Header, this.PersonaFisica);
                        break;
                    case TipoAuditoria.Juridica:
                        this.Logueo.Information("Auditoria de Lectura: {@Type}, {@Header}, {@Body}", this.dataLog.Header.ACCION.ToUpper(), this.dataLog.Header, this.PersonaJuridica);
                        break;
                    case TipoAuditoria.Producto:
                        this.Logueo.Information("Auditoria de Lectura: {@Type}, {@Header}, {@Body}", this.dataLog.Header.ACCION.ToUpper(), this.dataLog.Header, this.Producto);
                        break;
                }

                this.Dispose(this.Logueo);
            }
        }

        /// <summary>
        /// Log.CloseAndFlush flushes and disposes the logger and then sets Log.Logger back to a
        /// silent logger. Because Log.Logger is process-wide, this also replaces any global logger
        /// set elsewhere.
        /// </summary>
        public void Dispose(ILogger logger)
        {
            Log.Logger = logger;
            Log.CloseAndFlush();
        }
    }
}
