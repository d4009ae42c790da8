/*
 * Collects the data of one unit of work on one instance (user, host, service, request, response,
 * stack lines) and writes it through a Serilog logger passed in. SetData and SetDataLog write
 * entries as they arrive; SetDataLog parses a formatted line into structured LogTemplate or
 * General objects. Imprimir writes a closing summary and disposes the logger. Every write checks
 * ActiveLog, which only the three-argument constructor can set, so an instance built with two
 * arguments writes nothing. After Imprimir the logger is disposed, so the instance should not be
 * used to log again.
 */
namespace Fenberel.Core.Domain.Logueo
{
    using System;
    using System.Collections.Generic;
    using Fenberel.Core.Interfaces;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Serilog;
    using Serilog.Events;

    public class DataLogInterno : IDataLog
    {
        /// <summary>
        /// ActiveLog keeps its default false here, so every write method on this instance returns
        /// without logging.
        /// </summary>
        public DataLogInterno(ILogger _logger, string legajo)
        {
            this.Legajo = legajo;
            // Inicio is the start time shown in the Imprimir summary, taken when the instance is
            // built.
            this.Inicio = DateTime.Now;
            this.Logueo = _logger;
            this.Pila = new List<string>();
        }

        public DataLogInterno(ILogger _logger, string legajo, bool activeLog)
        {
            this.Legajo = legajo;
            this.Inicio = DateTime.Now;
            this.Logueo = _logger;
            this.ActiveLog = activeLog;
            this.Pila = new List<string>();
        }

        private ILogger Logueo { get; set; }

        private bool ActiveLog { get; set; }

        /// <summary>
        /// The "N/A" defaults make these fields print as "N/A" in the summary unless replaced;
        /// Response and Legajo start null and their lines are skipped while null or empty.
        /// </summary>
        public string ServicioToken { get; set; } = "N/A";

        public string RequestToken { get; set; } = "N/A";

        public string Request { get; set; } = "N/A";

        public string Error { get; set; } = "N/A";

        private string Cabecera { get; set; }

        private DateTime Inicio { get; set; }

        private DateTime Fin { get; set; }

        public string Legajo { get; set; }

        public string Servicio { get; set; }

        public string IdHost { get; set; }

        public bool Exitoso { get; set; }

        public string ResponseToken { get; set; }

        public string Response { get; set; }

        public List<string> Pila { get; set; }

        public dynamic objLogueo { get; set; }

        public Guid SessionId { get; set; }

        /// <summary>
        /// Stores the supplied session id.
        /// </summary>
        public void SetSessionID(Guid sessionId)
        {
            this.SessionId = sessionId;
        }

        /// <summary>
        /// _configuracionAmbiente must not be null, because its Nombre is read.
        /// </summary>
        public void SetData(ConfiguracionAmbiente _configuracionAmbiente, string _idHost, string _cabecera)
        {
            this.Servicio = _configuracionAmbiente.Nombre;
            this.IdHost = _idHost;
            this.Cabecera = _cabecera;
        }

        /// <summary>
        /// Levels are handled differently: Error and Fatal pass the text through unchanged with the
        /// exception, and Warning and Verbose only get a date prefix.
        /// </summary>
        public void SetData(string informacion, LogEventLevel eventLevel = LogEventLevel.Information, Exception exception = null)
        {
            if (this.ActiveLog)
            {
                switch (eventLevel)
                {
                    case LogEventLevel.Debug:
                        break;
                    case LogEventLevel.Information:
                        // Only Information entries are prefixed with the session id and the date.
                        // Debug is dropped on purpose.
                        this.Logueo.Information(" ID: " + this.SessionId + "_" + DateTime.Now.ToShortDateString() + ": " + informacion);
                        break;
                    case LogEventLevel.Error:
                        this.Logueo.Error(exception, informacion);
                        break;
                    case LogEventLevel.Fatal:
                        this.Logueo.Fatal(exception, informacion);
                        break;
                    case LogEventLevel.Warning:
                        // ToShortDateString follows the current culture, so the prefix can read
                        // 31/12/2024 or 12/31/2024 depending on the machine.
                        this.Logueo.Warning(exception, DateTime.Now.ToShortDateString() + ": " + informacion);
                        break;
                    case LogEventLevel.Verbose:
                        this.Logueo.Verbose(exception, DateTime.Now.ToShortDateString() + ": " + informacion);
                        break;
                }
            }
        }

        /// <summary>
        /// Information text goes to the DataLog parser instead of straight to the logger. Fatal has
        /// no case here, so Fatal entries are dropped, unlike in SetData.
        /// </summary>
        public void SetDataLog(string informacion, LogEventLevel eventLevel = LogEventLevel.Information, Exception exception = null)
        {
            if (this.ActiveLog)
            {
                switch (eventLevel)
                {
                    case LogEventLevel.Debug:
                        break;
                    case LogEventLevel.Information:
                        this.DataLog(informacion);
                        break;
                    case LogEventLevel.Error:
                        this.Logueo.Error(exception, informacion);
                        break;
                    case LogEventLevel.Warning:
                        this.Logueo.Warning(exception, informacion);
                        break;
                    case LogEventLevel.Verbose:
                        this.Logueo.Verbose(exception, informacion);
                        break;
                }
            }
        }

        /// <summary>
        /// Expects a line that starts with a 36-character GUID, then 3 separator characters, then a
        /// provider name up to the first space, then text. The catch discards any line that breaks
        /// this layout, such as one shorter than 36 characters or one without a GUID prefix, and
        /// nothing is logged for it.
        /// </summary>
        private void DataLog(string informacion)
        {
            try
            {
                bool iniciativa = false;
                General general = new General();
                LogTemplate logueo = new LogTemplate();
                // new Guid throws FormatException when the first 36 characters are not a GUID, and
                // the empty catch swallows that.
                logueo.Id = new Guid(informacion.Substring(0, 36));
                logueo.Proveedor = informacion.Substring(39, informacion.Length - 39).Split(' ')[0];
                // A line exactly 39 characters long leaves data empty and Proveedor empty, and is
                // then logged raw by the else branch.
                string data = informacion.Substring(39, informacion.Length - 39);
                if (data.Length > 0)
                {
                    // Mensaje is the trimmed text between the first and second '-' of data: "SOAP
                    // - ok - fin" gives "ok".
                    if (data.Split('-').Length > 1)
                    {
                        logueo.Mensaje = data.Split('-')[1].Trim();
                    }

                    // Each payload starts at a fixed offset after the provider name, not where the
                    // label was found: 16 for RequestToken, 11 for Request, 12 for Response and
                    // Servicio. With provider "SOAP" a Request payload starts at index 15 of data.
                    if (data.IndexOf("RequestToken:") > 0)
                    {
                        iniciativa = true;
                        general.Request = data.Substring(logueo.Proveedor.Length + 16, data.Length - (logueo.Proveedor.Length + 16));
                        logueo.Mensaje = "Información de RequestToken";
                    }

                    if (data.IndexOf("Request:") > 0)
                    {
                        iniciativa = true;
                        general.Request = data.Substring(logueo.Proveedor.Length + 11, data.Length - (logueo.Proveedor.Length + 11));
                        logueo.Mensaje = "Información de Request";
                    }

                    if (data.IndexOf("Response:") > 0)
                    {
                        iniciativa = true;
                        general.Response = data.Substring(logueo.Proveedor.Length + 12, data.Length - (logueo.Proveedor.Length + 12));
                        logueo.Mensaje = "Información de Response";
                    }

                    // The checks run in sequence, so when a line carries several labels, the last
                    // match sets Mensaje.
                    if (data.IndexOf("Servicio:") > 0)
                    {
                        iniciativa = true;
                        general.Servicio = data.Substring(logueo.Proveedor.Length + 12, data.Length - (logueo.Proveedor.Length + 12));
                        logueo.Mensaje = "Información de Servicio";
                    }

                    // A matched label logs a General filled with this instance's IdHost and
                    // Legajo; otherwise only the LogTemplate is logged. Both go out at Information
                    // with the type "GENERAL".
                    if (iniciativa)
                    {
                        general.IdPersona = this.IdHost;
                        general.Legajo = this.Legajo;
                        general.Logueo = logueo;
                        this.SetDataGeneral(general, LogEventLevel.Information, null);
                    }
                    else
                    {
                        this.SetDataLog(logueo, LogEventLevel.Information);
                    }
                }
                else
                {
                    this.Logueo.Information(informacion);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// eventLevel and exception are ignored; the entry is always written at Information, with @
        /// so the template is stored as structured properties.
        /// </summary>
        public void SetDataLog(LogTemplate logueo, LogEventLevel eventLevel = LogEventLevel.Information, Exception exception = null)
        {
            if (this.ActiveLog)
            {
                this.Logueo.Information("{@Type}, {@Logueo}", "GENERAL", logueo);
            }
        }

        /// <summary>
        /// eventLevel and exception are ignored here as well, and the General object is written as
        /// structured data.
        /// </summary>
        public void SetDataGeneral(General general, LogEventLevel eventLevel = LogEventLevel.Information, Exception exception = null)
        {
            if (this.ActiveLog)
            {
                this.Logueo.Information("{@Type}, {@General}", "GENERAL", general);
            }
        }

        /// <summary>
        /// Flushes and closes the logger, so the logger cannot be used after
        /// this call.
        /// </summary>
        public void Imprimir()
        {
            if (this.ActiveLog)
            {
                (this.Logueo as IDisposable)?.Dispose();
            }
        }

        /// <summary>
        /// Writes one block with timing, user, host, request, stack and exception, then closes the
        /// logger. The block is written at Error for the Error level and at Information otherwise.
        /// </summary>
        public void Imprimir(LogEventLevel eventLevel)
        {
            if (this.ActiveLog)
            {
                if (eventLevel == LogEventLevel.Error)
                {
                    // The blank entry separates one summary block from the next in the file.
                    this.Logueo.Error(Environment.NewLine);
                    this.Logueo.Error("Inicio: " + this.Inicio.ToShortDateString() + " " + this.Inicio.ToShortTimeString());
                    // The end time is read from the clock at this point, not from the Fin
                    // property.
                    this.Logueo.Error("Fin: " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());

                    if (!string.IsNullOrEmpty(this.Legajo))
                    {
                        this.Logueo.Error("Usuario: " + this.Legajo);
                    }

                    if (!string.IsNullOrEmpty(this.IdHost))
                    {
                        this.Logueo.Error("IdHost: " + this.IdHost);
                    }

                    // Only the Error block includes ServicioToken, and it prints "N/A" unless the
                    // caller set it.
                    if (!string.IsNullOrEmpty(this.ServicioToken))
                    {
                        this.Logueo.Error("ServicioToken: " + this.ServicioToken);
                    }

                    if (!string.IsNullOrEmpty(this.Servicio))
                    {
                        this.Logueo.Error("Servicio: " + this.Servicio);
                    }

                    if (!string.IsNullOrEmpty(this.Request))
                    {
                        this.Logueo.Error("Request: " + this.Request);
                    }

                    // Each stack entry is written as its own line, in list order.
                    if (this.Pila != null)
                    {
                        foreach (var item in this.Pila)
                        {
                            this.Logueo.Error("Pila: " + item);
                        }
                    }

                    if (!string.IsNullOrEmpty(this.Request))
                    {
                        this.Logueo.Error("Response: " + this.Response);
                    }

                    if (!string.IsNullOrEmpty(this.Error))
                    {
                        this.Logueo.Error("Exception: " + this.Error);
                    }

                    this.Logueo.Error("Fin");
                }
                else
                {
                    this.Logueo.Information(Environment.NewLine);
                    this.Logueo.Information("Inicio: " + this.Inicio.ToShortDateString() + " " + this.Inicio.ToShortTimeString());
                    this.Logueo.Information("Fin: " + DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString());
                    if (!string.IsNullOrEmpty(this.Legajo))
                    {
                        this.Logueo.Information("Usuario: " + this.Legajo);
                    }

                    if (!string.IsNullOrEmpty(this.IdHost))
                    {
                        this.Logueo.Information("IdHost: " + this.IdHost);
                    }

                    if (!string.IsNullOrEmpty(this.Servicio))
                    {
                        this.Logueo.Information("Servicio: " + this.Servicio);
                    }

                    if (!string.IsNullOrEmpty(this.Request))
                    {
                        this.Logueo.Information("Request: " + this.Request);
                    }

                    if (this.Pila != null)
                    {
                        foreach (var item in this.Pila)
                        {
                            this.Logueo.Information("Pila: " + item);
                        }
                    }

                    if (!string.IsNullOrEmpty(this.Request))
                    {
                        this.Logueo.Information("Response: " + this.Response);
                    }

                    if (!string.IsNullOrEmpty(this.Error))
                    {
                        this.Logueo.Information("Exception: " + this.Error);
                    }

                    this.Logueo.Information("Fin");
                }

                (this.Logueo as IDisposable)?.Dispose();
            }
        }
    }
}
