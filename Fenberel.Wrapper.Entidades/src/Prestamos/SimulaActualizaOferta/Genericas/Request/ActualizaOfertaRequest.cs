/*
 * Offer-update request whose whole content sits in its Datos object.
 */
namespace Fenberel.Wrapper.Entidades.Prestamos.SimulaActualizaOferta.Genericas.Request
{
    public class ActualizaOfertaRequest
    {
        public Datos Datos { get; set; }

        public ActualizaOfertaRequest() { }
    }
}
