/*
 * Common header for audit entries. The constructor stamps the creation time and a fixed code, and
 * the caller sets every other field.
 */
namespace Fenberel.Core.Domain.Logueo.Auditoria
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class LogHeader
    {
        public LogHeader()
        {
            // DateTime.Now is local time with no offset, and it marks when the header was built,
            // not when the entry is written. PERMISOSDEVISUALIZACION starts null.
            this.TMSINSERT = DateTime.Now;
            this.CODSIGLA = "SMRT";
        }

        public DateTime TMSINSERT { get; set; }

        public string CODSIGLA { get; set; }

        public string TIORGINT { get; set; }

        public string IDORGINTE { get; set; }

        public string TXTTERMINAL { get; set; }

        public string CODLEGAJO { get; set; }

        public List<string> PERMISOSDEVISUALIZACION { get; set; }

        public bool DISPOSITIVOMOVIL { get; set; }

        public string ENTORNO { get; set; }

        public string GUIDUSUARIO { get; set; }

        public string ACCION { get; set; }
    }
}
