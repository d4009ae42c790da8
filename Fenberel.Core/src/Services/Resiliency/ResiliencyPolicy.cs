/*
 * Names under which BuildPolicyRegistry stores the sync and async retry-with-circuit-breaker
 * policies. Callers look policies up by these keys, and each value is the same text as its
 * property name.
 */
namespace Fenberel.Core.Services.Resiliency
{
    public static class ResiliencyPolicy
    {
        public static string WaitAndRetryNestingCircuitBreakerPolicyAsync
        {
            get => "WaitAndRetryNestingCircuitBreakerPolicyAsync";
        }
        public static string WaitAndRetryNestingCircuitBreakerPolicy
        {
            get => "WaitAndRetryNestingCircuitBreakerPolicy";
        }
    }
}
