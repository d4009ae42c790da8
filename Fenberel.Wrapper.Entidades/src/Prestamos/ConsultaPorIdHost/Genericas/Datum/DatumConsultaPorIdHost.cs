/*
 * Top-level data of the by-IdHost query: a list of offers, null until assigned.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaPorIdHost.Genericas.Datum
{
    public class DatumConsultaPorIdHost
    {
        public List<Oferta> Ofertas { get; set; }
    }
}
