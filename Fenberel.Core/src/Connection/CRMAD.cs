/*
 * Keeps a single lazily created connection to Dynamics CRM through the Xrm tooling
 * CrmServiceClient and offers helpers that open more organization service clients from a
 * connection string. The singleton builds a Polly policy registry, reads the "CRM" connection
 * string from the application config, opens a service with it and wraps that service in a
 * CrmLayer. The static helpers make one more attempt when the first throws. The instance helpers
 * run each attempt inside a policy from the registry, only trace a final failure, and return
 * whatever client was last created. Every helper forces TLS 1.2 before connecting.
 */
namespace Fenberel.Core.Connection
{
    using System;
    using System.Configuration;
    using System.Diagnostics;
    using Fenberel.Core.Services.Resiliency;
    using Microsoft.Xrm.Sdk;
    using Microsoft.Xrm.Sdk.Client;
    using Microsoft.Xrm.Tooling.Connector;
    using Polly;
    using Polly.Registry;

    public sealed class CRMAD
    {
        /// <summary>
        /// With its default mode Lazy&lt;T&gt; runs the constructor once even under concurrent
        /// access, and if the constructor throws, that exception is cached and rethrown on every
        /// later access to Instancia.
        /// </summary>
        private static readonly Lazy<CRMAD> _instancia = new Lazy<CRMAD>(() => new CRMAD());
        private string CrmConnectionString;
        private IReadOnlyPolicyRegistry<string> _registry;

        private CRMAD()
        {
            try
            {
                // The order matters: CRMLayer is built from Servicio, so the service must be
                // created first, and the registry must exist before the instance resiliency
                // helpers are used.
                this._registry = Fenberel.Core.Services.Resiliency.ResiliencyPolicyRegistryConfig.BuildPolicyRegistry();
                // If there is no "CRM" entry in the connection strings section, the indexer
                // returns null and reading ConnectionString throws, which makes the whole
                // singleton unusable.
                this.CrmConnectionString = ConfigurationManager.ConnectionStrings["CRM"].ConnectionString;
                this.Servicio = CrearServiciodeOrganizacion(this.CrmConnectionString);
                this.CRMLayer = new CrmLayer(this.Servicio);
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        /// <summary>
        /// The first read of this property opens the CRM connection, so that read can block and can
        /// throw.
        /// </summary>
        public static CRMAD Instancia
        {
            get
            {
                return _instancia.Value;
            }
        }

        public CrmLayer CRMLayer { get; set; }

        public IOrganizationService Servicio { get; set; }

        /// <summary>
        /// Any exception from the first attempt, including the not-ready exception thrown here,
        /// leads to exactly one more attempt with a new client. A failure of that second attempt
        /// reaches the caller.
        /// </summary>
        public static IOrganizationService CrearServiciodeOrganizacion(string connectionString)
        {
            try
            {
                // ServicePointManager.SecurityProtocol is process-wide, so this setting also
                // applies to every later HttpWebRequest in the process, such as the calls made by
                // AzureAD.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                CrmServiceClient crmSvc = new CrmServiceClient(connectionString);
                // IsReady false means the client could not connect or authenticate. The message
                // collects LastCrmError, LastCrmException and the proxy's authentication state.
                if (!crmSvc.IsReady)
                {
                    Trace.TraceError("Conexión a CRM no disponible" + crmSvc.LastCrmError);
                    throw new Exception("Conexión a CRM no disponible" + crmSvc.LastCrmError + " " + crmSvc.LastCrmException + " " + crmSvc.OrganizationServiceProxy.IsAuthenticated.ToString() + " ");
                }

                return crmSvc;
            }
            catch (Exception)
            {
                // The second attempt repeats the first step for step. Its message starts with "_",
                // which tells a reader of the log which attempt failed.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                CrmServiceClient crmSvc = new CrmServiceClient(connectionString);
                if (!crmSvc.IsReady)
                {
                    Trace.TraceError("Conexión a CRM no disponible" + crmSvc.LastCrmError);
                    throw new Exception("_Conexión a CRM no disponible" + crmSvc.LastCrmError + " " + crmSvc.LastCrmException + " " + crmSvc.OrganizationServiceProxy.IsAuthenticated.ToString() + " ");
                }

                return crmSvc;
            }
        }

        /// <summary>
        /// If the second attempt is not ready, an exception is thrown to the caller.
        /// </summary>
        public static IOrganizationService CrearServiciodeOrganizacion(string connectionString, Guid callerId)
        {
            try
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                CrmServiceClient crmSvc = new CrmServiceClient(connectionString);
                if (!crmSvc.IsReady)
                {
                    Trace.TraceError("Conexión a CRM no disponible" + crmSvc.LastCrmError);
                    throw new Exception("Conexión a CRM no disponible" + crmSvc.LastCrmError);
                }

                // CallerId is set only after the client is ready, so later requests made through
                // it run as that user.
                crmSvc.CallerId = callerId;
                return crmSvc;
            }
            catch (Exception)
            {
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                CrmServiceClient crmSvc = new CrmServiceClient(connectionString);
                if (!crmSvc.IsReady)
                {
                    Trace.TraceError("Conexión a CRM no disponible" + crmSvc.LastCrmError);
                    throw new Exception("_Conexión a CRM no disponible" + crmSvc.LastCrmError);
                }
                else
                {
                    crmSvc.CallerId = callerId;
                    return crmSvc;
                }
            }
        }

        /// <summary>
        /// This is an instance method because it needs _registry, so it is reached through
        /// Instancia. How often and how long it retries is decided by the policy stored under that
        /// key.
        /// </summary>
        public IOrganizationService CrearServiciodeOrganizacionWithResiliencyPolicy(string connectionString)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            // crmSvc is captured by the lambda and replaced on every attempt, so after the policy
            // gives up it holds the last client created, which is not ready.
            CrmServiceClient crmSvc = null;

            try
            {
                // Looking up a missing key throws inside the try, so in that case no attempt runs
                // and null is returned.
                var retryPolicy = this._registry.Get<ISyncPolicy>(ResiliencyPolicy.WaitAndRetryNestingCircuitBreakerPolicy);
                retryPolicy.Execute(() =>
                {
                    crmSvc = new CrmServiceClient(connectionString);
                    if (!crmSvc.IsReady)
                    {
                        Trace.TraceError("Conexión a CRM no disponible" + crmSvc.LastCrmError);
                        throw new Exception("Conexión a CRM no disponible" + crmSvc.LastCrmError + " " + crmSvc.LastCrmException + " " + crmSvc.OrganizationServiceProxy.IsAuthenticated.ToString() + " ");
                    }
                });
            }
            catch (Exception e)
            {
                // Failures are traced and not rethrown, so a caller must check the result for null
                // or for a client whose IsReady is false.
                Trace.TraceError("Excepción no esperada" + e);
            }

            return crmSvc;
        }

        /// <summary>
        /// Same as the overload above, and CallerId is set on the client once it is ready.
        /// </summary>
        public IOrganizationService CrearServiciodeOrganizacionWithResiliencyPolicy(string connectionString, Guid callerId)
        {
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
            CrmServiceClient crmSvc = null;

            try
            {
                var retryPolicy = this._registry.Get<ISyncPolicy>(ResiliencyPolicy.WaitAndRetryNestingCircuitBreakerPolicy);
                retryPolicy.Execute(() =>
                {
                    crmSvc = new CrmServiceClient(connectionString);
                    if (!crmSvc.IsReady)
                    {
                        Trace.TraceError("Conexión a CRM no disponible" + crmSvc.LastCrmError);
                        throw new Exception("Conexión a CRM no disponible" + crmSvc.LastCrmError);
                    }

                    // Setting CallerId inside the attempt means it is set only on a client that
                    // passed the ready check.
                    crmSvc.CallerId = callerId;
                });
            }
            catch (Exception e)
            {
                Trace.TraceError("Excepción no esperada" + e);
            }

            return crmSvc;
        }
    }
}
