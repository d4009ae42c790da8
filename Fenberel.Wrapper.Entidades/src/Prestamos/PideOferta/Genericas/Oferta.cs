/*
 * Offer from an offer-request reply: IdOferta, debit and credit account lists, and its Linea
 * entries. The constructor sets the id and all three lists to empty, so a new instance can be
 * iterated without null checks.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class Oferta
    {
        public string IdOferta { get; set; }
        public List<PideOferta.Genericas.CuentasDebito> CuentasDebito { get; set; }
        public List<PideOferta.Genericas.CuentasCredito> CuentasCredito { get; set; }
        public List<PideOferta.Genericas.Linea> Lineas { get; set; }

        public Oferta()
        {
            IdOferta = string.Empty;
            CuentasDebito = new List<CuentasDebito>();
            CuentasCredito = new List<CuentasCredito>();
            Lineas = new List<Linea>();
        }
    }
}
