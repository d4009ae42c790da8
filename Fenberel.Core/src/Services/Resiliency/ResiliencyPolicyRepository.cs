/*
 * Builds a Polly policy that wraps a fixed-delay retry around a circuit breaker, in sync and async
 * forms with the same settings. Retry is the outer policy, so every attempt passes through the
 * breaker and counts toward opening it. With the defaults and a call that always fails, attempts
 * one to four fail and the fourth opens the breaker. After four waits (800 ms in all), the fifth
 * attempt is rejected with BrokenCircuitException, which the retry does not handle, so it reaches
 * the caller at once.
 */
using Polly;
using Polly.CircuitBreaker;
using System;

namespace Fenberel.Core.Services.Resiliency
{
    public class ResiliencyPolicyRepository
    {
        public static IAsyncPolicy GetWaitAndRetryNestingCircuitBreakerPolicyAsync(int retryCount = 5,
            int retrySleepDuration = 200, int exceptionsAllowedBeforeBreaking = 4, int durationOfBreak = 3,
            Action<Exception, TimeSpan> onRetry = null, Action<Exception, TimeSpan> onCircuitBreaker = null)
        {
            // A null callback is replaced by a no-op, so callers may omit either handler.
            if(onRetry == null)
            {
                onRetry = (exception, timeSpan) => { };
            }

            if (onCircuitBreaker == null)
            {
                onCircuitBreaker = (exception, timeSpan) => { };
            }

            // Handles every exception except BrokenCircuitException, so an open circuit ends the
            // retries instead of consuming them. The wait is always retrySleepDuration
            // milliseconds, whatever the attempt number.
            var waitAndRetryPolicy = Policy
                .Handle<Exception>(e => !(e is BrokenCircuitException))
                .WaitAndRetryAsync(
                    retryCount,
                    attempt => TimeSpan.FromMilliseconds(retrySleepDuration),
                    onRetry);

            // Opens after exceptionsAllowedBeforeBreaking consecutive exceptions and stays open
            // for durationOfBreak seconds. It then lets one trial call through, and the console
            // messages mark the reset and half-open states.
            var circuitBreakerPolicy = Policy
                .Handle<Exception>()
                .CircuitBreakerAsync(exceptionsAllowedBeforeBreaking, TimeSpan.FromSeconds(durationOfBreak),
                    onCircuitBreaker,
                    () => Console.WriteLine("Call ok! Closed the circuit again!"),
                    () => Console.WriteLine("Half-open: Next call is a trial!"));

            // The first argument is the outer policy, so retry wraps the breaker.
            return Policy.WrapAsync(waitAndRetryPolicy, circuitBreakerPolicy);
        }

        public static ISyncPolicy GetWaitAndRetryNestingCircuitBreakerPolicy(int retryCount = 5,
            int retrySleepDuration = 200, int exceptionsAllowedBeforeBreaking = 4, int durationOfBreak = 3,
            Action<Exception, TimeSpan> onRetry = null, Action<Exception, TimeSpan> onCircuitBreaker = null)
        {
            if (onRetry == null)
            {
                onRetry = (exception, timeSpan) => { };
            }

            if (onCircuitBreaker == null)
            {
                onCircuitBreaker = (exception, timeSpan) => { };
            }

            // Sync counterpart of the retry above, with the same filter and a fixed delay.
            var waitAndRetryPolicy = Policy
                .Handle<Exception>(e => !(e is BrokenCircuitException))
                .WaitAndRetry(
                    retryCount,
                    attempt => TimeSpan.FromMilliseconds(retrySleepDuration),
                    onRetry);

            var circuitBreakerPolicy = Policy
                .Handle<Exception>()
                .CircuitBreaker(exceptionsAllowedBeforeBreaking, TimeSpan.FromSeconds(durationOfBreak),
                    onCircuitBreaker,
                    () => Console.WriteLine("Call ok! Closed the circuit again!"),
                    () => Console.WriteLine("Half-open: Next call is a trial!"));

            // Same wrap order as the async version: retry outside, breaker inside.
            return Policy.Wrap(waitAndRetryPolicy, circuitBreakerPolicy);
        }
    }
}
