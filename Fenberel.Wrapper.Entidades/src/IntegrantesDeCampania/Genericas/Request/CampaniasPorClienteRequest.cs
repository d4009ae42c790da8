/*
 * Request with person and member ids and a channel filter. Nothing is initialized, so filtro and
 * its channels list both start null.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Request
{
    public class CampaniasPorClienteRequest
    {
        public string personaId { get; set; }
        public string memberId { get; set; }
        public FiltroCampaniasPorCliente filtro { get; set; }
    }

    public class FiltroCampaniasPorCliente
    {
        public List<string> channels { get; set; }
    }
}
