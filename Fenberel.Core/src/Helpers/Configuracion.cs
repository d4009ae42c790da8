using Fenberel.Core.Domain;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;

namespace Fenberel.Core.Helpers
{
    /// <summary>
    /// Typed reads of the application's appSettings, and the environment configuration records
    /// that the controllers loaded from CRM.
    /// </summary>
    public static class Configuracion
    {
        /// <summary>
        /// The list cached under "CONFIGURACION" by ControllerGenerica.CargarConfiguracionAmbiente.
        /// </summary>
        public static List<ConfiguracionAmbiente> ConfiguracionAmbiente
        {
            get { return Caching.Obtener<List<ConfiguracionAmbiente>>("CONFIGURACION"); }
        }

        /// <summary>
        /// A missing key gives default(T).
        /// </summary>
        public static T Obtener<T>(string key)
        {
            return Obtener(key, default(T));
        }

        public static T Obtener<T>(string key, T valorPorDefecto)
        {
            string valor = ConfigurationManager.AppSettings[key];
            if (valor == null)
            {
                return valorPorDefecto;
            }

            return (T)Convert.ChangeType(valor, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}
