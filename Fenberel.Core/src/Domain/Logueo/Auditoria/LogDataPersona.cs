/*
 * Person record for audit logs whose PERSONA payload follows the type passed in, with a fixed
 * query label set at construction.
 */
namespace Fenberel.Core.Domain.Logueo.Auditoria
{
    using System;

    [Serializable]
    public class LogDataPersona
    {
        public LogDataPersona(string tipoPersona)
        {
            // Only the exact value "FISICA" gives a PersonaFisica. Any other value, null or
            // "fisica" included, gives a PersonaJuridica, while TIPOPERSONA keeps the value as
            // passed.
            if (tipoPersona == "FISICA")
            {
                this.PERSONA = new PersonaFisica();
            }
            else
            {
                this.PERSONA = new PersonaJuridica();
            }

            this.TIPOPERSONA = tipoPersona;
            this.IDENTIFICADORCONSULTA = "CONSULTA PERSONA";
        }

        public string IDCLIENTE { get; set; }

        public string TIPOPERSONA { get; set; }

        public string IDENTIFICADORCONSULTA { get; set; }

        public object PERSONA { get; set; }
    }
}
