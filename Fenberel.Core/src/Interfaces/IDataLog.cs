/*
 * Declares a log fed by SetData, SetDataLog and SetDataGeneral and written out by Imprimir. Each
 * feeding call takes a Serilog level, Information when none is given, and an optional exception;
 * the first SetData overload takes the environment configuration, a host id and a header instead.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.Logueo;
using Serilog.Events;
using System;

namespace Fenberel.Core.Interfaces
{
    /// <summary>
    /// The request log that DataLogInterno keeps.
    /// </summary>
    public interface IDataLog
    {
        void SetData(ConfiguracionAmbiente _configuracionAmbiente, string _idHost, string _cabecera);

        void SetData(string informacion, LogEventLevel eventLevel = LogEventLevel.Information, Exception exception = null);

        void SetDataLog(string informacion, LogEventLevel eventLevel = LogEventLevel.Information, Exception exception = null);

        void SetDataLog(LogTemplate logueo, LogEventLevel eventLevel = LogEventLevel.Information, Exception exception = null);

        void SetDataGeneral(General general, LogEventLevel eventLevel = LogEventLevel.Information, Exception exception = null);

        void Imprimir();

        void Imprimir(LogEventLevel eventLevel);
    }
}
