/*
 * Data item of an offer-update reply: the IdOferta, its updated Linea entries and an untyped
 * DescripcionError.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Datum
{
    public class DatumActualizaOferta
    {
        public string IdOferta { get; set; }
        public List<Linea> Lineas { get; set; }
        public object DescripcionError { get; set; }

        public DatumActualizaOferta() { }
    }
}
