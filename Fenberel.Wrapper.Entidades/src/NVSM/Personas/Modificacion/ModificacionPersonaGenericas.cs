/*
 * Declares the building blocks shared by both person-modification roots, placed in the parent
 * namespace so that the Fisica and Juridica namespaces can use them without a using directive.
 * Telefono, Domicilio, Candado and DatosIERIC are plain containers. Every other class here is a
 * reference made of mcs_ref_id, name and entityType, and each one gives entityType the same
 * default. Each reference is still its own type, so a value of one cannot be assigned to a
 * property typed as another. Domicilio nests several of these references next to free-text address
 * parts.
 */
namespace Fenberel.Wrapper.Entidades.NVSM.Personas.Modificacion
{
    /// <summary>
    /// Holds the candado marks as a single string; any split into separate marks is left to whoever
    /// builds or reads that string.
    /// </summary>
    public class Candado
    {
        public string marcasComposicionCandado { get; set; }
    }

    /// <summary>
    /// One phone entry; both roots hold these in a Telefono array.
    /// </summary>
    public class Telefono
    {
        public string codigoPais { get; set; }
        public string codigoArea { get; set; }
        public string numeroTelefono { get; set; }
        public string codigoUso { get; set; }
        public string interno { get; set; }
        /// <summary>
        /// celular and fax are bools, so an unset entry reads false rather than unknown.
        /// </summary>
        public bool celular { get; set; }
        public bool fax { get; set; }
        /// <summary>
        /// prioridad reads 0 when unset, and nothing in this class orders the phones or checks for
        /// duplicate priorities.
        /// </summary>
        public int prioridad { get; set; }
    }

    /// <summary>
    /// Holds the IERIC code as a single string for the Juridica root's datosIERIC property.
    /// </summary>
    public class DatosIERIC {
        public string codigoIERIC { get; set; }
    }

    /// <summary>
    /// Address of a person. The coded parts (codigoUsoPersona, codigoPostal, codigoProvincia,
    /// codigoPais, localidad) are references, while descripcionProvincia, descripcionPais,
    /// nombreLocalidad and nombrePartido are plain strings beside them. Nothing here keeps the
    /// coded and text forms in agreement.
    /// </summary>
    public class Domicilio
    {
        public Codigousopersona codigoUsoPersona { get; set; }
        public string calle { get; set; }
        /// <summary>
        /// This is typed object, so it can hold any value, including null, without a declared
        /// shape.
        /// </summary>
        public object calleAbreviada { get; set; }
        public string numeroPuerta { get; set; }
        public string entreCalle1 { get; set; }
        public string entreCalle2 { get; set; }
        /// <summary>
        /// The reference postal code and the free-text cpa below are separate fields and can be
        /// filled independently.
        /// </summary>
        public Codigopostal codigoPostal { get; set; }
        public string cpa { get; set; }
        public string nombrePartido { get; set; }
        public string nombreLocalidad { get; set; }
        public Codigoprovincia codigoProvincia { get; set; }
        public string descripcionProvincia { get; set; }
        public Codigopais codigoPais { get; set; }
        public string descripcionPais { get; set; }
        public string estadoGeoReferenciacion { get; set; }
        /// <summary>
        /// Coordinates are strings, so no numeric range is checked; for example, a latitude of "91"
        /// would be kept as given.
        /// </summary>
        public string latitud { get; set; }
        public string longitud { get; set; }
        public Localidad localidad { get; set; }
        public string piso { get; set; }
        public string departamento { get; set; }
        public string calleComplementaria { get; set; }
  
    }

    /// <summary>
    /// Reference value made of mcs_ref_id, name and entityType; every class from here to the end of
    /// the file repeats this exact shape. This one is used by DatosActividadAFIP under the property
    /// name actividadEspecificaSecundaria.
    /// </summary>
    public class Idactividadsecundaria
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// entityType starts as the same literal in every reference class, so a newly created
        /// reference carries it even when only mcs_ref_id is set; assigning null or another string
        /// replaces it.
        /// </summary>
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Identificaciontributariatipo
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    /// <summary>
    /// Used by the Fisica root's sectorContable property; the Juridica root uses Sectorcontable
    /// further down instead.
    /// </summary>
    public class SectorContable
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Documentotipo
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idsexo
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idpais
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idnacionalidad
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idestadocivil
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idprofesion
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idsituacionlaboral
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idactividadprincipal
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idrelacionvivienda
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idcondicionimpositivaganancias
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idcondicionimpositivaiva
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idcondicionimpositivaibr
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idjurisdiccionibr
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    /// <summary>
    /// Used as Domicilio.codigoUsoPersona.
    /// </summary>
    public class Codigousopersona
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    /// <summary>
    /// Used as Domicilio.codigoPostal, next to the free-text cpa string.
    /// </summary>
    public class Codigopostal
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Codigoprovincia
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Codigopais
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    /// <summary>
    /// Used as Domicilio.localidad, next to the free-text nombreLocalidad string.
    /// </summary>
    public class Localidad
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idnivelestudio
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idactividadmonotributo
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    /// <summary>
    /// Used by the Fisica Datoscomerciales together with Idactividadmonotributo.
    /// </summary>
    public class Idcategoriamonotributo
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idpautaingreso
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    public class Idcargolaboral
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    /// <summary>
    /// Used by the Juridica Datospersona as actividadEspecifica.
    /// </summary>
    public class Actividadespecifica
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
    /// <summary>
    /// Duplicates SectorContable above with a lower-case c; the Juridica root uses this one, and
    /// the two types are not interchangeable.
    /// </summary>
    public class Sectorcontable
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }

    /// <summary>
    /// Used by the Juridica Datospersona as naturalezaJuridica.
    /// </summary>
    public class NaturalezaJuridica
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }

    /// <summary>
    /// Used by the Fisica DatosActividadAFIP as codigoActividadPrincipalAFIP.
    /// </summary>
    public class CodigoActividadPrincipalAFIP
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }

    public class CodigoJurisdiccionInscripcion
    {
        public string mcs_ref_id { get; set; }
        public string name { get; set; }
        public string entityType { get; set; } = "mcs_registrocorporativo";
    }
}
