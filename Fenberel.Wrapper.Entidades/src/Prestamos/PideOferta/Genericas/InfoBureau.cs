/*
 * One InfoBureau entry with no constructor of its own: strings start null, the ints at 0 and
 * PedidoExitoso false. FechaHoraPedido is kept as a string.
 */
using System;

namespace Fenberel.Wrapper.Entidades.Prestamos.PideOferta.Genericas
{
    public class InfoBureau
    {
        public string CodBureau { get; set; }
        public int IdRequerimiento { get; set; }
        public string FechaHoraPedido { get; set; }
        public int TiempoMaximoEspera { get; set; }
        public Boolean PedidoExitoso { get; set; }
    }
}
