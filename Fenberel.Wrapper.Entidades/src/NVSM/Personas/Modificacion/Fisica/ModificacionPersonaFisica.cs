 
/*
 * Holds the data for changing an individual's record in NVSM, with a name, surname, birth date and
 * sex. ModificacionPersonaFisica is the root: it carries a return code and description, contact
 * fields, and nested blocks for personal, AFIP activity, commercial and self-employed data.
 * Reference-typed fields such as Telefono, Domicilio, Candado and the Id classes come from the
 * parent namespace Modificacion, which C# searches because it encloses this one. The Juridica
 * namespace declares its own Datospersona and ConstanciaInscripcion classes, so code that imports
 * both namespaces must qualify these names.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion.Fisica
{
    public class ModificacionPersonaFisica
    {
        /// <summary>
        /// The return code and description sit beside the data fields, so one instance can carry
        /// both the person's fields and an outcome.
        /// </summary>
        public string codigoRetorno { get; set; }
        public string descripcionResponse { get; set; }
        public string accountnumber { get; set; }
        public string correoElectronico { get; set; }
        public Datospersona datosPersona { get; set; }
        public DatosActividadAFIP datosActividadAFIP { get; set; }
        public Datoscomerciales datosComerciales { get; set; }
        public DatosAutonomo datosAutonomo { get; set; }
        public Candado candado { get; set; }
        public SectorContable sectorContable { get; set; }
        /// <summary>
        /// Phones are an array rather than a List, so their count is fixed once assigned; the
        /// property is null until something sets it.
        /// </summary>
        public Telefono[] telefonos { get; set; }
        public Domicilio domicilio { get; set; }
        /// <summary>
        /// The three exemption percentages are strings, so no numeric format or 0–100 range is
        /// enforced by this class.
        /// </summary>
        public string porcentajeClienteGananciasExcencion { get; set; }
        public string porcentajeClienteIBRExcencion { get; set; }
        public string porcentajeClienteIVAExcencion { get; set; }
        public ConstanciaInscripcionGanancias constanciaInscripcionGanancias { get; set; }
        public ConstanciaInscripcionIVA constanciaInscripcionIVA { get; set; }
        public ConstanciaInscripcionMonotributo constanciaInscripcionMonotributo { get; set; }
    }

    public class ConstanciaInscripcionGanancias
    {
        /// <summary>
        /// Both bounds are plain strings; nothing here parses them as dates or checks that desde
        /// comes before hasta.
        /// </summary>
        public string desdeInscripcionGanancias { get; set; }
        public string hastaInscripcionGanancias { get; set; }
    }

    public class ConstanciaInscripcionIVA
    {
        public string desdeInscripcionIVA { get; set; }
        public string hastaInscripcionIVA { get; set; }
    }

    public class ConstanciaInscripcionMonotributo
    {
        public string desdeInscripcionMonotributo { get; set; }
        public string hastaInscripcionMonotributo { get; set; }
    }

    public class Datospersona
    {
        public Identificaciontributariatipo identificacionTributariaTipo { get; set; }
        public string identificacionTributariaNumero { get; set; }
        public string documentoNumero { get; set; }
        public Documentotipo documentoTipo { get; set; }
        public string nombre { get; set; }
        public string apellido { get; set; }
        public Idsexo idSexo { get; set; }
        public Idpais idPais { get; set; }
        public Idnacionalidad idNacionalidad { get; set; }
        /// <summary>
        /// The birth date is stored as text, so its format is whatever the producer wrote.
        /// </summary>
        public string fechaNacimiento { get; set; }
        public Idestadocivil idEstadoCivil { get; set; }
        public Idprofesion idProfesion { get; set; }
        public Idsituacionlaboral idSituacionLaboral { get; set; }
        public Idactividadprincipal idActividadPrincipal { get; set; }
        public Idrelacionvivienda idRelacionVivienda { get; set; }
        public Idcondicionimpositivaganancias idCondicionImpositivaGanancias { get; set; }
        public Idcondicionimpositivaiva idCondicionImpositivaIVA { get; set; }
        public Idcondicionimpositivaibr idCondicionImpositivaIBR { get; set; }
        public Idjurisdiccionibr idJurisdiccionIBR { get; set; }
        public string numeroIdentificacionIBR { get; set; }
    }

    public class DatosActividadAFIP
    {
        public Idactividadsecundaria actividadEspecificaSecundaria { get; set; }
        public CodigoActividadPrincipalAFIP codigoActividadPrincipalAFIP { get; set; }
        public string marcaExcepcion { get; set; }
        public string marcaOrigen { get; set; }
    }

    public class Datoscomerciales
    {
        public string fechaInicioLaboral { get; set; }
        /// <summary>
        /// This is a non-nullable int, so it reads 0 when never set, which looks the same as an
        /// explicit zero.
        /// </summary>
        public int cantidadPersonasACargo { get; set; }
        public Idnivelestudio idNivelEstudio { get; set; }
        public Idactividadmonotributo idActividadMonotributo { get; set; }
        public Idcategoriamonotributo idCategoriaMonotributo { get; set; }
        public Idpautaingreso idPautaIngreso { get; set; }
        public Idcargolaboral idCargoLaboral { get; set; }
    }

    public class DatosAutonomo
    {
        public string comprobante { get; set; }
        public string excluido { get; set; }
        public string fechaTramite { get; set; }
        public string periodo { get; set; }
    }
}
