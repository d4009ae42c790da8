using System;
using System.Runtime.Caching;

namespace Fenberel.Core.Helpers
{
    /// <summary>
    /// In-memory cache of the process, with an absolute expiry in minutes.
    /// </summary>
    public static class Caching
    {
        private static readonly MemoryCache cache = MemoryCache.Default;

        public static bool ExisteCache<T>(string key)
        {
            return cache.Get(key) is T;
        }

        public static T Obtener<T>(string key)
        {
            object valor = cache.Get(key);
            return valor is T ? (T)valor : default(T);
        }

        /// <summary>
        /// Keeps the value under the key for the given minutes and returns it.
        /// </summary>
        public static T Gestionar<T>(string key, T valor, int minutos)
        {
            cache.Set(key, valor, DateTimeOffset.Now.AddMinutes(minutos));
            return valor;
        }

        /// <summary>
        /// Read form: the value kept under the key, or default(T) when none is.
        /// </summary>
        public static T Gestionar<T>(string key, object fuente)
        {
            return Obtener<T>(key);
        }

        public static void Remover<T>(string key)
        {
            cache.Remove(key);
        }
    }
}
