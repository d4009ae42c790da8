/*
 * Holds the data for changing a legal entity's record in NVSM; the entity is identified by a
 * razonSocial and a naturalezaJuridica. The ModificacionPersonaJuridica root follows the Fisica
 * root but drops the personal, AFIP activity and self-employed blocks. In their place it has
 * organization data, a most-used name (denominacionMasUsual) and IERIC data. Its
 * ConstanciaInscripcion types come from the sibling file in this same namespace, and its shared
 * types come from the parent Modificacion namespace.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Juridica
{
    public class ModificacionPersonaJuridica
    {
        public string codigoRetorno { get; set; }
        public string descripcionResponse { get; set; }
        public string accountnumber { get; set; }
        public string correoElectronico { get; set; }
        public Datospersona datosPersona { get; set; }
        public Datosorganizacion datosOrganizacion { get; set; }
        public string denominacionMasUsual { get; set; }
        public DatosComerciales datosComerciales { get; set; }
        /// <summary>
        /// Sectorcontable differs only in case from the SectorContable used by the Fisica root; C#
        /// names are case-sensitive, so these are two distinct types with identical members.
        /// </summary>
        public Sectorcontable sectorContable { get; set; }
        public Telefono[] telefonos { get; set; }
        public Domicilio domicilio { get; set; }
        public ConstanciaInscripcionGanancias constanciaInscripcionGanancias { get; set; }
        public ConstanciaInscripcionMonotributo constanciaInscripcionMonotributo { get; set; }
        public ConstanciaInscripcionIVA constanciaInscripcionIVA { get; set; }
        public string porcentajeClienteIVAExcencion { get; set; }
        public string porcentajeClienteGananciasExcencion { get; set; }
        public string porcentajeClienteIBRExcencion { get; set; }
        public DatosIERIC datosIERIC { get; set; }
    }

    /// <summary>
    /// A separate type from the Fisica Datospersona: it has razonSocial in place of nombre and
    /// apellido, and adds naturalezaJuridica, actividadEspecifica and the importer and industry
    /// registry numbers.
    /// </summary>
    public class Datospersona
    {
        public string razonSocial { get; set; }
        public string identificacionTributariaNumero { get; set; }
        public Identificaciontributariatipo identificacionTributariaTipo { get; set; }
        public NaturalezaJuridica naturalezaJuridica { get; set; }
        public Actividadespecifica actividadEspecifica { get; set; }
        public Idcondicionimpositivaganancias idCondicionImpositivaGanancias { get; set; }
        public Idcondicionimpositivaiva idCondicionImpositivaIVA { get; set; }
        public Idcondicionimpositivaibr idCondicionImpositivaIBR { get; set; }
        public Idjurisdiccionibr idJurisdiccionIBR { get; set; }
        public string numeroIdentificacionIBR { get; set; }
        public string numeroImportadorExportador { get; set; }
        public string numeroRegistroIndustria { get; set; }

        public string marcaPracticaAjuste { get; set; }

        private string _marcaPracticaAjuste = "";
    }
}
