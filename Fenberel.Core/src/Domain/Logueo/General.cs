/*
 * Structured entry that DataLogInterno fills from a parsed line: user, person id, service,
 * request, response and the inner LogTemplate.
 */
namespace Fenberel.Core.Domain.Logueo
{
    public class General
    {
        public General()
        {
            // Logueo starts as an empty template, so callers can set its fields without creating
            // one.
            this.Logueo = new LogTemplate();
        }

        public LogTemplate Logueo { get; set; }

        public string Legajo { get; set; }

        public string IdPersona { get; set; }

        public string Servicio { get; set; }

        public string Request { get; set; }

        public string Response { get; set; }
    }
}
