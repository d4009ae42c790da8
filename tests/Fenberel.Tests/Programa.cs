/*
 * Starts the program once for every test in the Programa collection by running start.sh from the
 * repository root, waits until it answers, and stops it when xUnit disposes the fixture. The child
 * process's output is appended to a log under .run, so a failed start can be read afterwards.
 * Tests go through Get, Post and their JSON variants, which block on the shared HttpClient and
 * return the body whatever the status. The assembly attribute turns off parallel runs, so only one
 * test at a time uses the program.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fenberel.Tests
{
    /// <summary>
    /// The program as the README starts it (start.sh: nginx and Mono's FastCGI server), once for
    /// the whole run, stopped at its end.
    /// </summary>
    public class Programa : IDisposable
    {
        /// <summary>
        /// Fixed address the tests expect start.sh to serve on.
        /// </summary>
        public const string Url = "http://127.0.0.1:8080/";
        private readonly Process proceso;

        public Programa()
        {
            this.Raiz = BuscarRaiz();
            // A three-minute timeout leaves room for slow jobs before a request fails.
            this.Cliente = new HttpClient { BaseAddress = new Uri(Url), Timeout = TimeSpan.FromMinutes(3) };
            // Output redirection requires UseShellExecute to be false; the process runs bash with
            // the repository root as its working directory.
            this.proceso = Process.Start(new ProcessStartInfo("bash", "start.sh")
            {
                WorkingDirectory = this.Raiz,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            Directory.CreateDirectory(Path.Combine(this.Raiz, ".run"));
            StreamWriter salida = File.AppendText(Path.Combine(this.Raiz, ".run", "start-tests.log"));
            salida.AutoFlush = true;
            // Output and error events can arrive on different threads, so writes to the shared log
            // are locked.
            this.proceso.OutputDataReceived += (s, e) => { lock (salida) { salida.WriteLine(e.Data); } };
            this.proceso.ErrorDataReceived += (s, e) => { lock (salida) { salida.WriteLine(e.Data); } };
            this.proceso.BeginOutputReadLine();
            this.proceso.BeginErrorReadLine();
            // Gives the program up to five minutes to answer before the start is treated as
            // failed.
            DateTime limite = DateTime.Now.AddMinutes(5);
            while (true)
            {
                try
                {
                    // Probe request; the first success status ends the constructor and the program
                    // is ready.
                    if (this.Cliente.GetAsync("api/Test?IdPersona=1").Result.IsSuccessStatusCode)
                    {
                        return;
                    }
                }
                catch (AggregateException)
                {
                }

                // If the script has exited or the time is up, the process is stopped before
                // throwing, so no half-started program is left running.
                if (this.proceso.HasExited || DateTime.Now > limite)
                {
                    this.Dispose();
                    throw new InvalidOperationException("El programa no respondió en " + Url + ": ver .run/start-tests.log");
                }

                // Waits one second between probes.
                Thread.Sleep(1000);
            }
        }

        public string Raiz { get; private set; }

        public HttpClient Cliente { get; private set; }

        /// <summary>
        /// The body of a GET, whatever its status.
        /// </summary>
        public string Get(string ruta)
        {
            // Result blocks until the response and its body are read; error statuses still return
            // their body.
            return this.Cliente.GetAsync(ruta).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>
        /// The body of a request with a JSON body, sent as the CRM user usuarioCrm (header
        /// MSCRMCallerID) when one is given.
        /// </summary>
        public string Post(string ruta, string json, string metodo = "POST", string usuarioCrm = null)
        {
            // The method is a parameter so that the same helper can send PUT as well as POST.
            HttpRequestMessage pedido = new HttpRequestMessage(new HttpMethod(metodo), ruta)
            {
                Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json")
            };
            if (usuarioCrm != null)
            {
                pedido.Headers.Add("MSCRMCallerID", usuarioCrm);
            }

            return this.Cliente.SendAsync(pedido).Result.Content.ReadAsStringAsync().Result;
        }

        public JObject GetJson(string ruta)
        {
            // Throws if the body is not a JSON object, for example an HTML error page.
            return JObject.Parse(this.Get(ruta));
        }

        public JObject PostJson(string ruta, string json, string metodo = "POST", string usuarioCrm = null)
        {
            return JObject.Parse(this.Post(ruta, json, metodo, usuarioCrm));
        }

        public void Dispose()
        {
            if (!this.proceso.HasExited)
            {
                // Sends SIGTERM to the bash process by id and then waits up to thirty seconds for
                // it to exit.
                Process.Start("kill", "-TERM " + this.proceso.Id).WaitForExit();
                this.proceso.WaitForExit(30000);
            }
        }

        /// <summary>
        /// Walks up from the test binaries' folder until it finds Fenberel.sln; TrimEnd lets
        /// GetDirectoryName step up a level, and at the filesystem root it gives null, so the next
        /// Path.Combine throws.
        /// </summary>
        private static string BuscarRaiz()
        {
            string carpeta = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(carpeta, "Fenberel.sln")))
            {
                carpeta = Path.GetDirectoryName(carpeta.TrimEnd(Path.DirectorySeparatorChar));
            }

            return carpeta;
        }
    }

    /// <summary>
    /// Ties the Programa fixture to the collection name the test classes use, so xUnit builds one
    /// instance and shares it among them.
    /// </summary>
    [CollectionDefinition("Programa")]
    public class ProgramaCollection : ICollectionFixture<Programa>
    {
    }
}
