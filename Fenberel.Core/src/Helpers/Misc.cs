/*
 * Groups shared helpers: Serilog setup, operation ids, XML serialization of request headers and a
 * local IPv4 lookup. Each logger method builds a file sink, assigns it to the global Log.Logger
 * and returns it, so the last call decides what static Log calls write to. Serializar turns an
 * object, typically an EncabezadoBusRequest, into indented XML without a declaration. It then
 * renames that root to QUATEVOHeader and strips a namespace declaration.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Serilog;

namespace Fenberel.Core.Helpers
{
    public static class Misc
    {
        /// <summary>
        /// Only the empty string selects the application base directory; a null rutaBase reaches
        /// Path.Combine, which throws. {Date} is replaced once with today's yyyyMMdd, so the file
        /// name stays fixed for the life of the logger. The cap 1073741824 is 1 GiB, and without
        /// rolling, Serilog drops events past that size.
        /// </summary>
        public static ILogger ConfigurarLogger(string RutaArchivo, string rutaBase = "")
        {
            if (rutaBase == string.Empty)
                rutaBase = AppDomain.CurrentDomain.BaseDirectory;

            var Logger = new Serilog.LoggerConfiguration()
                .WriteTo.File(Path.Combine(rutaBase, RutaArchivo.Replace("{Date}", DateTime.Now.ToString("yyyyMMdd"))), fileSizeLimitBytes: 1073741824, shared: true, flushToDiskInterval: TimeSpan.FromMinutes(2))
                .CreateLogger();
            Log.Logger = Logger;
            return Logger;
        }
        /// <summary>
        /// {Date} is removed because the rolling sink inserts the period into the file name itself.
        /// espacioKBLog is in kilobytes, so 10240 gives 10 MiB per file. rollingIntervalOption is
        /// cast straight to RollingInterval, where 3 means Day. Files also roll on size, and at
        /// most 31 are kept.
        /// </summary>
        public static ILogger ConfigurarLogger(string RutaArchivo, long espacioKBLog, int rollingIntervalOption, string rutaBase = "")
        {
            if (rutaBase == string.Empty)
                rutaBase = AppDomain.CurrentDomain.BaseDirectory;

            var Logger = new LoggerConfiguration().
                WriteTo.File(new Serilog.Formatting.Json.JsonFormatter(),
                Path.Combine(rutaBase, RutaArchivo.Replace("{Date}", "")),
                restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                fileSizeLimitBytes: espacioKBLog * 1024,
                rollingInterval: (RollingInterval)rollingIntervalOption,
                rollOnFileSizeLimit: true,
                shared: true,
                flushToDiskInterval: TimeSpan.FromMinutes(2),
                retainedFileCountLimit: 31)
                .CreateLogger();
            Log.Logger = Logger;
            return Logger;
        }
        /// <summary>
        /// Writes the same JSON rolling file with daily rolling, but behind an async sink. Up to
        /// 10000 events are queued, and callers block when the queue is full instead of losing
        /// events. Queued events reach the file only when the logger is flushed or disposed, for
        /// example by Log.CloseAndFlush at shutdown. Every event gets fixed application name and
        /// version properties.
        /// </summary>
        public static ILogger ConfigurarLoggerJson(string RutaArchivo, long espacioKBLog, string rutaBase = "")
        {
            if (rutaBase == string.Empty)
                rutaBase = AppDomain.CurrentDomain.BaseDirectory;

            var Logger = new LoggerConfiguration().
                WriteTo.Async(a => a.File(new Serilog.Formatting.Json.JsonFormatter(),
                Path.Combine(rutaBase, RutaArchivo.Replace("{Date}", "")),
                restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                fileSizeLimitBytes: espacioKBLog * 1024,
                rollingInterval: RollingInterval.Day,
                rollOnFileSizeLimit: true,
                shared: true,
                flushToDiskInterval: TimeSpan.FromSeconds(5),
                retainedFileCountLimit: 31), bufferSize: 10000, blockWhenFull: true)
                .Enrich.WithProperty("ApplicationName", "SMART")
                .Enrich.WithProperty("Version", "2.0.0")
                .CreateLogger();
            Log.Logger = Logger;
            return Logger;
        }
        /// <summary>
        /// The file pattern, sink settings and enrichment values all come from the
        /// SeriLogAppSetting built from logFileOutput. The path is always under the application
        /// base directory, and flushToDiskInterval is read as seconds.
        /// </summary>
        public static ILogger ConfigurarLoggerJson(Domain.Logueo.SeriLogFileOutput logFileOutput)
        {
            var appSetting = new Domain.Logueo.SeriLogAppSetting(logFileOutput);
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, appSetting.pathFormat.Replace("{Date}", ""));

            var Logger = new LoggerConfiguration().
                WriteTo.Async(a => a.File(
                new Serilog.Formatting.Json.JsonFormatter(),
                path,
                restrictedToMinimumLevel: Serilog.Events.LogEventLevel.Verbose,
                fileSizeLimitBytes: appSetting.fileSizeLimitBytes,
                rollingInterval: appSetting.rollingInterval,
                rollOnFileSizeLimit: appSetting.rollOnFileSizeLimit,
                shared: appSetting.shared,
                flushToDiskInterval: TimeSpan.FromSeconds(appSetting.flushToDiskInterval),
                retainedFileCountLimit: 31), bufferSize: appSetting.bufferSize, blockWhenFull: appSetting.blockWhenFull)
                .Enrich.WithProperty("ApplicationName", appSetting.Application)
                .Enrich.WithProperty("Version", appSetting.Version)
                .CreateLogger();
            Log.Logger = Logger;
            return Logger;
        }

        /// <summary>
        /// Base64 of a new Guid's 16 bytes, which always gives 24 characters ending in "==".
        /// </summary>
        public static string GenerarIdentificadorDeOperacion()
        {
            return Convert.ToBase64String(Guid.NewGuid().ToByteArray()).ToString();
        }

        /// <summary>
        /// Extension method on any value; null gives an empty string. An empty Namespace registers
        /// only the empty qualified name, so no xsi/xsd declarations are written. Otherwise Prefix
        /// is declared for Namespace, which also becomes the serializer's default namespace.
        /// </summary>
        public static string Serializar<T>(this T value, string Namespace = "http://ws.example/webservices/globales/bgbaheader/2_0_0", string Prefix = "_01")
        {
            if (value == null)
            {
                return string.Empty;
            }
            try
            {
                XmlSerializerNamespaces ns;
                if (string.IsNullOrEmpty(Namespace))
                {
                    ns = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
                }
                else
                {
                    ns = new XmlSerializerNamespaces();
                    ns.Add(Prefix, Namespace);
                }

                var xmlserializer = new XmlSerializer(typeof(T), Namespace);
                var stringWriter = new StringWriter();
                var settings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };

                using (var writer = XmlWriter.Create(stringWriter, settings))
                {
                    xmlserializer.Serialize(writer, value, ns);
                    var inner = stringWriter.ToString();
                    // Replaces every occurrence, so the opening and closing root tags are renamed,
                    // and so is any text containing the word.
                    if (inner.IndexOf("EncabezadoBusRequest") > 0)
                    {
                        inner = inner.Replace("EncabezadoBusRequest", "QUATEVOHeader");
                    }
                    if (inner.IndexOf("xmlns") > 0)
                    {
                        // Matches from the first whitespace-led xmlns:prefix= attribute through
                        // the last slash-word-quote on that line, since . does not cross a
                        // newline; only that first match is removed.
                        string defaultNamespacePattern = @"\sxmlns:[a-zA-Z0-9\/._]+=.*/\w+\""";
                        Match match = Regex.Match(inner, defaultNamespacePattern);
                        if (match.Success)
                        {
                            inner = inner.Replace(match.Value, String.Empty);
                        }
                    }

                    return inner;
                }
            }
            catch (Exception e)
            {
                // Any failure, including the XmlSerializer checks on type T, is rethrown wrapped,
                // with the original as the inner exception.
                throw new Exception("An error occurred", e);
            }
        }


        public static string ObtenerIPLocal()
        {

            var host = Dns.GetHostEntry(Dns.GetHostName());
            foreach (var ip in host.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            return "127.0.0.1";
        }
    }
}
