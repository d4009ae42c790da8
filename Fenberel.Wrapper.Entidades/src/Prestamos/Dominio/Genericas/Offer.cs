/*
 * Offer in a domain reply, made of an IdOferta and its Linea entries.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.Dominio.Genericas
{
    public class Offer
    {
        public string IdOferta { get; set; }
        public List<Linea> Lineas { get; set; }

        public Offer() { }
    }
}
