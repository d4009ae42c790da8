/*
 * Serializable account record for audit logs: client id, product number, account type and service,
 * all held as plain strings.
 */
namespace Fenberel.Core.Domain.Logueo.Auditoria
{
    using System;

    [Serializable]
    public class LogDataCuenta
    {
        public LogDataCuenta()
        {
        }

        public string IDCLIENTE { get; set; }

        public string NROPRODUCTO { get; set; }

        public string TIPOCUENTA { get; set; }

        public string SERVICIO { get; set; }
    }
}
