/*
 * One offer: its id, plus lists of debit accounts, credit accounts and lines, each of them null
 * until assigned.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaPorIdHost.Genericas
{
    public class Oferta
    {
        public string IdOferta { get; set; }
        public List<CuentasDebito> CuentasDebito { get; set; }
        public List<CuentasCredito> CuentasCredito { get; set; }
        public List<Linea> Lineas { get; set; }
    }
}
