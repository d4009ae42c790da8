/*
 * Abstract base for a job that processes topic messages at one fixed time of day. IniciarProceso
 * runs the job only when the current clock time matches HoraEjecucion to the second. It then calls
 * AbrirConexionesMQ before Ejecutar, both supplied by subclasses. ObtenerMensajes reads from Topic
 * until it returns null and logs each request id.
 */
using Fenberel.Core.Domain;
using Fenberel.Core.Interfaces;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Threading;

namespace Fenberel.Core.Services.Topic
{
    public abstract class ProcesadorTopic
    {
        /// <summary>
        /// Left null by the three-argument constructor, so it must be assigned before
        /// ObtenerMensajes is called.
        /// </summary>
        public IGenericMQRepository<MensajeSolicitud> Topic;

        /// <summary>
        /// Compared with the clock as hours, minutes and seconds, so a value with milliseconds or
        /// whole days never matches. For example, 02:30:00 matches only during the second 02:30:00.
        /// </summary>
        public TimeSpan HoraEjecucion { get; set; }
        public IDataLog Logger { get; set; }
        public string NombreTopic { get; set; }

        public ProcesadorTopic(string nombreTopic, TimeSpan horaEjecucion, IGenericMQRepository<MensajeSolicitud> topic, IDataLog dataLog)
        {
            NombreTopic = nombreTopic;
            HoraEjecucion = horaEjecucion;
            Topic = topic;
            Logger = dataLog;
        }

        public ProcesadorTopic(string nombreTopic, TimeSpan horaEjecucion, IDataLog dataLog)
        {
            NombreTopic = nombreTopic;
            HoraEjecucion = horaEjecucion;
            Logger = dataLog;
        }

        public abstract void Ejecutar();

        public abstract void AbrirConexionesMQ();

        public void IniciarProceso()
        {
            // When the time does not match, the method returns without opening connections.
            if (EsEjecutable())
            {
                AbrirConexionesMQ();
                Ejecutar();
            }
        }

        public List<MensajeSolicitud> ObtenerMensajes()
        {
            var mensajes = new List<MensajeSolicitud>();
            // Drains the topic: reading stops at the first null, and every non-null message is
            // kept in arrival order. An empty topic gives an empty list.
            var mensaje = Topic.Obtener();
            while (mensaje != null)
            {
                Logger.SetData($"Se obtuvo la solicitud {mensaje.SolicitudId} del topic {NombreTopic}", LogEventLevel.Information);
                mensajes.Add(mensaje);
                mensaje = Topic.Obtener();
            }
            return mensajes;
        }

        private bool EsEjecutable()
        {
            var _now = DateTime.Now;
            // Drops the date and sub-second parts so the comparison is by clock second only.
            var horaActual = new TimeSpan(_now.Hour, _now.Minute, _now.Second);
            var seEjecuta = HoraEjecucion.Equals(horaActual);
            if (seEjecuta)
            {
                // Waits one second after a match so the clock leaves the matching second before
                // the job starts. A caller polling in a loop therefore cannot start the job twice
                // for the same HoraEjecucion.
                Thread.Sleep(1000);
            }
            return seEjecuta;
        }
    }
}
