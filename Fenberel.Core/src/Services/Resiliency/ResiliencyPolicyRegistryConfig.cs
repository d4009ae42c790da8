/*
 * Builds a new Polly policy registry holding a sync and an async policy, each a retry wrapped
 * around a circuit breaker. Both use 5 retries with 200 ms waits and break for 3 seconds after 4
 * consecutive exceptions. Each call creates new policy objects, so registries built separately
 * never share breaker state.
 */
using Polly.Registry;
using System;

namespace Fenberel.Core.Services.Resiliency
{
    public static class ResiliencyPolicyRegistryConfig
    {
        public static IReadOnlyPolicyRegistry<string> BuildPolicyRegistry()
        {
            var _policyRegistry = new PolicyRegistry();
            // Runs before each retry wait and only writes a console line; the exception and delay
            // are ignored.
            Action<Exception, TimeSpan> _retryOnRetry = (exception, timeSpan) =>
            {
                Console.WriteLine("Reintentando...");
            };

            // Passed as the circuit breaker's break callback, so it runs when the circuit opens
            // rather than on each retry.
            Action<Exception, TimeSpan> _circuitBreakerOnRetry = (exception, timeSpan) =>
            {
                Console.WriteLine("Reintentando (circuit breaker)...");
            };

            _policyRegistry.Add(
                ResiliencyPolicy.WaitAndRetryNestingCircuitBreakerPolicy,
                ResiliencyPolicyRepository.GetWaitAndRetryNestingCircuitBreakerPolicy(5, 200, 4, 3, _retryOnRetry, _circuitBreakerOnRetry));

            _policyRegistry.Add(
                ResiliencyPolicy.WaitAndRetryNestingCircuitBreakerPolicyAsync,
                ResiliencyPolicyRepository.GetWaitAndRetryNestingCircuitBreakerPolicyAsync(5, 200, 4, 3, _retryOnRetry, _circuitBreakerOnRetry));

            return _policyRegistry;
        }
    }
}
