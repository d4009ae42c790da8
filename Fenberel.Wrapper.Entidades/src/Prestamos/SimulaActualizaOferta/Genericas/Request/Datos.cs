/*
 * Builds the data of an offer-update request: Datos holds the IdOferta and its Linea entries, and
 * each Linea carries Atributo, Rol and Domicilio lists. No constructor here sets anything, so
 * every reference member starts null.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request
{
    public class Rol
    {
        public string IdHost { get; set; }
        public string CodigoRol { get; set; }

        public Rol() { }
    }

    public class Domicilio
    {
        public int Accion { get; set; }
        public string Calle { get; set; }
        public string NumeroPuerta { get; set; }
        public string CodigoPostal { get; set; }
        public string Piso { get; set; }
        public string Departamento { get; set; }
        public string Localidad { get; set; }
        public string Provincia { get; set; }
        public string Pais { get; set; }
        public string TipoDomicilio { get; set; }
        public string CodigoPostalAlfa { get; set; }

        public Domicilio() { }
    }

    /// <summary>
    /// Request-side line, separate from the reply Linea; its Roles and Domicilios are typed lists
    /// rather than lists of object.
    /// </summary>
    public class Linea
    {
        public string IdLinea { get; set; }
        public List<Atributo> Atributos { get; set; }
        public List<Rol> Roles { get; set; }
        public List<Domicilio> Domicilios { get; set; }

        public Linea() { }
    }

    public class Datos
    {
        public string IdOferta { get; set; }
        public List<Linea> Lineas { get; set; }

        public Datos() { }
    }
}
