/*
 * Offer data attached to a line: the balances SaldoCapitalAdeudado and DisponibleATomar,
 * OrdenProducto, credit and debit accounts, IdCatalogo, IdComercial, a description and name/value
 * attributes.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class DatosOferta
    {
        public double SaldoCapitalAdeudado { get; set; }
        public double DisponibleATomar { get; set; }
        public int OrdenProducto { get; set; }
        public List<PideOferta.Genericas.CuentasCredito> CuentasCredito { get; set; }
        public List<PideOferta.Genericas.CuentasDebito> CuentasDebito { get; set; }
        public string IdCatalogo { get; set; }
        public string IdComercial { get; set; }
        public string Descripcion { get; set; }
        public List<PideOferta.Genericas.Atributo> Atributos { get; set; }

        /// <summary>
        /// Every list and every string starts empty, so a fresh instance can be walked without null
        /// checks until something assigns null.
        /// </summary>
        public DatosOferta()
        {
            SaldoCapitalAdeudado = 0;
            DisponibleATomar = 0;
            OrdenProducto = 0;
            CuentasCredito = new List<CuentasCredito>();
            CuentasDebito = new List<CuentasDebito>();
            IdCatalogo = string.Empty;
            IdComercial = string.Empty;
            Descripcion = string.Empty;
            Atributos = new List<Atributo>();
        }
    }
}
