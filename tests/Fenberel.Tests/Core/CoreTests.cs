/*
 * Exercises core pieces directly, without the started program: the wrapper that reads an
 * environment configuration record from a CRM entity, typed reads of application settings with
 * fallbacks, the cache keyed by name and type, and the queue and topic repositories over an MQ
 * queue manager. The cache and MQ tests build their keys, queue names and topic strings from a
 * fresh Guid, so reruns do not see each other's entries or messages. The MQ tests need a queue
 * manager reachable at localhost on port 1414 through the channel they name.
 */
using System;
using System.Threading;
using Fenberel.Core.Connection;
using Fenberel.Core.Domain;
using Fenberel.Core.Domain.POM;
using Fenberel.Core.Helpers;
using Fenberel.Core.Services.Queue;
using Fenberel.Core.Services.Topic;
using IBM.WMQ;
using Microsoft.Xrm.Sdk;
using RestSharp;
using Xunit;

namespace Fenberel.Tests.Core
{
    public class CoreTests
    {
        [Fact]
        public void ConfiguracionAmbienteReadsTheVerbFromItsLabelAndDefaultsTheRest()
        {
            // The verb is set twice on the record, as an option value and as its formatted label,
            // and Verbo is expected to equal the RestSharp method named by the label text.
            Entity completo = new Entity("mcs_configuracionambiente");
            completo["mcs_nombre"] = "PlazoFijo";
            completo["mcs_tipoconfiguracion"] = new OptionSetValue(2);
            completo["mcs_verbo"] = new OptionSetValue(803750003);
            completo.FormattedValues["mcs_verbo"] = "PUT";
            ConfiguracionAmbiente conVerbo = new ConfiguracionAmbiente(completo);
            Assert.Equal(Method.PUT, conVerbo.Verbo);
            Assert.Equal(2, conVerbo.Tipoconfiguracion);

            // An entity with no attributes must still construct, with Verbo falling back to GET,
            // Tipoconfiguracion to 0 and esMock to true.
            ConfiguracionAmbiente vacio = new ConfiguracionAmbiente(new Entity("mcs_configuracionambiente"));
            Assert.Equal(Method.GET, vacio.Verbo);
            Assert.Equal(0, vacio.Tipoconfiguracion);
            Assert.True(vacio.esMock);
        }

        [Fact]
        public void ConfiguracionObtenerConvertsSettingsAndFallsBackToDefaults()
        {
            // CacheSession is expected to come back as 45, so the supplied default of 180 must be
            // ignored when the setting can be read.
            Assert.Equal(45, Configuracion.Obtener<int>("CacheSession", 180));
            Assert.Equal(10485760L, Configuracion.Obtener<long>("log_size_KB"));
            Assert.True(Configuracion.Obtener<bool>("shared"));
            Assert.Equal("Fenberel.Tests", Configuracion.Obtener<string>("Application"));
            // The generic type is inferred as string from the default argument.
            Assert.Equal("sucursal", Configuracion.Obtener("id_channel", "sucursal"));
            // With no default argument, these two reads are expected to give null for string and 0
            // for int.
            Assert.Null(Configuracion.Obtener<string>("rollingInterval"));
            Assert.Equal(0, Configuracion.Obtener<int>("fileSizeLimitBytes"));
        }

        [Fact]
        public void CachingKeepsValuesUntilTheyExpireOrAreRemoved()
        {
            string clave = "Session_test_" + Guid.NewGuid();
            Caching.Gestionar(clave, new EncabezadoBusRequest(), 5);
            Assert.True(Caching.ExisteCache<EncabezadoBusRequest>(clave));
            // The same key asked for under another type reports absent, so a lookup depends on the
            // requested type as well as on the key.
            Assert.False(Caching.ExisteCache<TokenPOM>(clave));
            Assert.NotNull(Caching.Gestionar<EncabezadoBusRequest>(clave, new object()));
            // After Remover, the same two-argument Gestionar call that returned the value now
            // gives null.
            Caching.Remover<EncabezadoBusRequest>(clave);
            Assert.False(Caching.ExisteCache<EncabezadoBusRequest>(clave));
            Assert.Null(Caching.Gestionar<EncabezadoBusRequest>(clave, new object()));

            // A lifetime of 0 makes the entry expire at once, and the short sleep lets that expiry
            // pass before the check.
            Caching.Gestionar("caduca_" + clave, "valor", 0);
            Thread.Sleep(50);
            Assert.False(Caching.ExisteCache<string>("caduca_" + clave));
        }

        [Fact]
        public void IngestaQueueRepositoryPutsTheTextAsAStringReply()
        {
            // The "N" Guid format is 32 hex digits with no dashes, giving each run its own queue
            // name.
            string cola = "TEST.INGESTA." + Guid.NewGuid().ToString("N");
            new IngestaQueueRepository(cola).Colocar("mensaje de ingesta");

            MQMessage leido = new MQMessage();
            // The message is read back through a separate queue manager connection, so the body,
            // the MQMT_REPLY type and the MQFMT_STRING format checked below are exactly what
            // Colocar put.
            new MQQueueManager("QMTEST", "canal", "localhost(1414)").AccessQueue(cola, MQC.MQOO_INPUT_SHARED).Get(leido, new MQGetMessageOptions());
            Assert.Equal("mensaje de ingesta", leido.Body);
            Assert.Equal(MQC.MQMT_REPLY, leido.MessageType);
            Assert.Equal(MQC.MQFMT_STRING, leido.Format);
        }

        [Fact]
        public void QueueADReadsBackWhatItPutInOrder()
        {
            QueueAD cola = new QueueAD("TEST.REGULARIZACIONES." + Guid.NewGuid().ToString("N"));
            // Two puts followed by two gets check that the queue hands messages back in the order
            // they were put.
            cola.Colocar("primero");
            cola.Colocar("segundo");
            Assert.Equal("primero", cola.Obtener());
            Assert.Equal("segundo", cola.Obtener());
        }

        [Fact]
        public void SolicitudesTopicDeliversPublicationsToItsQueueThenNull()
        {
            // The topic name, the topic string and the subscription queue are all unique per run,
            // and the publication made with Colocar is read back from the subscription queue by
            // Obtener.
            SolicitudesTopicRepository topic = new SolicitudesTopicRepository("SOLICITUDES", "fenberel/solicitudes/" + Guid.NewGuid().ToString("N"), "TEST.SUSCRIPCION." + Guid.NewGuid().ToString("N"));
            topic.Colocar(new MensajeSolicitud { SolicitudId = "7", Circuito = 2 });
            MensajeSolicitud leido = topic.Obtener();
            Assert.Equal("7", leido.SolicitudId);
            Assert.Equal(2, leido.Circuito);
            // Once the single publication is consumed, Obtener must return null.
            Assert.Null(topic.Obtener());
        }
    }
}
