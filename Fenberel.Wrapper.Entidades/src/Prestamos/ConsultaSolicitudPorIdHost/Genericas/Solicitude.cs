/*
 * One solicitud: an id, a subestado code and description, an order number and a legajo, all
 * strings, plus this namespace's Linea list, which is null until assigned.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Prestamos.ConsultaSolicitudPorIdHost.Genericas
{
    public class Solicitude
    {
        public string IdSolicitud { get; set; }
        public string Subestado { get; set; }
        public string SubestadoDescripcion { get; set; }
        public string OrderNumber { get; set; }
        public string Legajo { get; set; }
        public List<Linea> Lineas { get; set; }
    }
}
