/*
 * Serializable search record holding a query string and a list of ids; DataLog uses it as its
 * default payload.
 */
namespace Fenberel.Core.Domain.Logueo.Auditoria
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class BusquedaPersonas
    {
        public BusquedaPersonas()
        {
        }

        public string QUERY { get; set; }
        public List<string> ID { get; set; }
    }
}
