using Fenberel.Core.Helpers;
using Fenberel.Core.Services.Resiliency;
using IBM.WMQ;
using Polly;
using Polly.CircuitBreaker;
using Polly.Registry;
using Polly.Retry;
using Polly.Wrap;
using System;
using System.Diagnostics;
using System.Runtime.ExceptionServices;

namespace Fenberel.Core.Connection
{
    /// <summary>
    /// Clase para gestionar conexión hacia colas MQ
    /// </summary>
    public class QueueAD
    {
        private const string CAMPO_MENSAJE = "mensaje";
        private readonly IReadOnlyPolicyRegistry<string> _registry;

        /// <summary>
        /// El administrador de colas.
        /// </summary>
        public string QueueManagerName { get; set; }
        /// <summary>
        /// Nombre del canal a utilizar, por ejemplo: "CHENV10S.CANAL01".
        /// </summary>
        public string ChannelName { get; set; }
        /// <summary>
        /// Nombre de la conexión utilizada.
        /// </summary>
        public string ConnectionName { get; set; }

        // Propiedades privadas
        private String _internalQueueName { get; set; }
        private MQQueueManager _internalQueueManager { get; set; }
        private MQQueue _internalQueue { get; set; }
        private int _internalQueueOptions { get; set; }

        /// <summary>
        /// Constructor, crea una nueva instancia de la clase QueueAD.
        /// </summary>
        /// <param name="cola">nombre de la cola</param>
        public QueueAD(string cola)
        {
            // Opens the queue manager connection in the constructor, so building an instance fails
            // if MQ is unreachable.
            this._registry = ResiliencyPolicyRegistryConfig.BuildPolicyRegistry();
            this._internalQueueName = cola;
            InicializarCola();
        }

        /// <summary>
        /// Inicializa la cola con los valores seteados
        /// </summary>
        private void InicializarCola()
        {
            // Abre la conexión al QueueManager y configura el canal de conexión
            if (QueueManagerName == null)
                QueueManagerName = Configuracion.Obtener<string>("QueueManagerName", "WMQDESA1");

            if (ChannelName == null)
                ChannelName = Configuracion.Obtener<string>("ChannelName", "SYSTEM.ADMIN.SVRCONN");

            if (ConnectionName == null)
                ConnectionName = Configuracion.Obtener<string>("ConnectionName", "mqhost01.example(3014)");

            // One handle is opened for shared reading, browsing and writing, so the same instance
            // can both put and get.
            int queueOptions = MQC.MQOO_INPUT_SHARED | MQC.MQOO_BROWSE | MQC.MQOO_OUTPUT;

            this._internalQueueManager = new MQQueueManager(QueueManagerName, ChannelName, ConnectionName);
            // Accede a la cola para escribir mensajes
            this._internalQueue = this._internalQueueManager.AccessQueue(this._internalQueueName, queueOptions);
        }
        /// <summary>
        /// Coloca (escribe) mensajes en la cola.
        /// </summary>
        /// <param name="mensaje">Mensaje que se coloca en la cola.</param>
        public void Colocar(string mensaje)
        {
            // Both policies are built again on each call, so the breaker's failure count never
            // lasts from one call to the next.
            var circuitBreaker = Policy
                .Handle<Exception>() //maneja todas las excepciones
                .CircuitBreaker(10, TimeSpan.FromSeconds(300)); //si ocurren 10 fallos consecutivos abrir el circuito por 300 s

            var retryForeverPolicy = Policy
                .Handle<Exception>(e => !(e is BrokenCircuitException)) //en cualquier excepcion menos si el circuito esta roto
                .WaitAndRetryForever(attempt => TimeSpan.FromSeconds(2)); //reintentar hasta el infinito cada 2 s


            // The retry is the outer policy: it retries any failure every 2 s until the breaker
            // opens after 10 in a row, and the BrokenCircuitException that follows ends the loop.
            PolicyWrap resiliencyPolicy = Policy.Wrap(retryForeverPolicy, circuitBreaker);
            resiliencyPolicy.Execute(() =>
            {
                try
                {
                    MQMessage putMessage = new MQMessage();
                    // The text goes in as a message property named by CAMPO_MENSAJE, not in the
                    // body, so readers must read that same property.
                    putMessage.SetStringProperty(CAMPO_MENSAJE, mensaje);
                    _internalQueue.Put(putMessage);
                }
                catch (MQException ex)
                {
                    Trace.TraceError($"MQException: Error al intentar colocar mensaje de la cola, Ex.ReasonCode: {ex.ReasonCode} {ex.StackTrace}");

                    switch (ex.ReasonCode)
                    {
                        // On reason codes 2009 and 2018 the connection is opened again and the
                        // exception is thrown again, so the retry policy puts the message again.
                        case 2009:
                            Trace.TraceInformation("Restableciendo conexión de las colas");
                            InicializarCola();
                            throw;
                        case 2018:
                            Trace.TraceInformation("Restableciendo conexión de las colas");
                            InicializarCola();
                            throw;
                        default:
                            throw;
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Excepción no controlada al intentar colocar mensaje de la cola " + ex.StackTrace);
                    // Every other exception, including the MQException thrown again from the
                    // default case, is wrapped with only the stack trace, so the retry policy sees
                    // a plain Exception.
                    throw new Exception("Excepción no controlada al intentar colocar mensaje de la cola " + ex.StackTrace);
                }
                return;
            });
        }

        /// <summary>
        /// Obtiene (lee) mensajes en la cola.
        /// </summary>
        /// <returns>Mensaje obtenido de la cola.</returns>
        public String Obtener()
        {
            MQMessage mensajeAObtener = new MQMessage();

            var circuitBreaker = Policy
                .Handle<Exception>() //maneja todas las excepciones
                .CircuitBreaker(10, TimeSpan.FromSeconds(300)); //si ocurren 10 fallos consecutivos abrir el circuito por 300 s

            var retryForeverPolicy = Policy
                .Handle<Exception>(e => !(e is BrokenCircuitException)) //en cualquier excepcion menos si el circuito esta roto
                .WaitAndRetryForever(attempt => TimeSpan.FromSeconds(2)); //reintentar hasta el infinito cada 2 s


            PolicyWrap resiliencyPolicy = Policy.Wrap(retryForeverPolicy, circuitBreaker);
            resiliencyPolicy.Execute(() =>
            {
                try
                {
                    MQGetMessageOptions queueOptions = new MQGetMessageOptions();
                    // A wait interval of -1 blocks until a message arrives.
                    queueOptions.WaitInterval = -1;
                    queueOptions.Options = MQC.MQGMO_WAIT;
                    _internalQueue.Get(mensajeAObtener, queueOptions);
                    return mensajeAObtener.GetStringProperty(CAMPO_MENSAJE) ?? String.Empty;
                }
                catch (MQException ex)
                {
                    Trace.TraceError($"MQException: Error al intentar obtener mensaje de la cola, Ex.ReasonCode: {ex.ReasonCode} {ex.StackTrace}");
                    switch (ex.ReasonCode)
                    {
                        case 2009:
                            Trace.TraceInformation("Restableciendo conexión de las colas");
                            InicializarCola();
                            break;
                        case 2018:
                            Trace.TraceInformation("Restableciendo conexión de las colas");
                            InicializarCola();
                            break;
                        default:
                            break;
                    }
                    // Any MQ failure is thrown again so the retry policy handles it, after opening
                    // the connection again on 2009 or 2018.
                    throw;
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Excepción no controlada al intentar obtener mensaje de la cola " + ex.StackTrace);
                    throw new Exception("Excepción no controlada al intentar obtener mensaje de la cola " + ex.StackTrace);
                }
            });
            // Reads the property from the shared message object after the policy ends; the value
            // the lambda returned is not used.
            return mensajeAObtener.GetStringProperty(CAMPO_MENSAJE) ?? String.Empty;

        }
    }
}
