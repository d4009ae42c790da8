/*
 * Describes one product attribute in a domain reply. The Boolean flags Obligatoriedad, SoloLectura
 * and Particularizacion sit beside ValorDefault, ValorMinimo and ValorMaximo, and these three
 * values are held as strings whatever TipoDato says.
 */
using System;

namespace Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas
{
    public class Atributo
    {
        public string Nombre { get; set; }
        public string Codigo { get; set; }
        public string TipoDato { get; set; }
        public int Longitud { get; set; }
        public Boolean Obligatoriedad { get; set; }
        public Boolean SoloLectura { get; set; }
        public Boolean Particularizacion { get; set; }
        public string ValorDefault { get; set; }
        public string ValorMinimo { get; set; }
        public string ValorMaximo { get; set; }
        public Prestamos.Dominio.Genericas.ValoresOpcionales ValoresOpcionales { get; set; }

        public Atributo() { }
    }
}
