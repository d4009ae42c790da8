/*
 * Serializable event with a type name and a message, both of which the enum constructor fills from
 * a TipoEventoEnum.
 */
using System;
using Fenberel.Wrapper.Entidades.Enums;

namespace Fenberel.Wrapper.Entidades
{
    [Serializable]
    public class Evento
    {
        public Evento()
        {

        }
        public Evento(TipoEventoEnum tipoEventoEnum)
        {
            // For a defined member, Tipo holds the enum member's name (for example
            // TimeOutEnServicio) rather than its numeric value.
            Tipo = tipoEventoEnum.ToString();
            switch (tipoEventoEnum)
            {
                // The three failure types all get a service-unavailable message, ExitosoSinDatos
                // reports that there is no data, and RolSoloLectura reports a read-only role.
                case TipoEventoEnum.ErrorEnContrato:
                    Mensaje = "El servicio no está diponible.";
                    break;
                case TipoEventoEnum.FalloEnServicio:
                    Mensaje = "El servicio no está disponible.";
                    break;
                case TipoEventoEnum.TimeOutEnServicio:
                    Mensaje = "El servicio no está diponible.";
                    break;
                case TipoEventoEnum.ExitosoSinDatos:
                    Mensaje = "No posee información para la consulta realizada.";
                    break;
                case TipoEventoEnum.RolSoloLectura:
                    Mensaje = "El usuario posee rol de solo lectura.";
                    break;
                // Any other enum value sets Mensaje to an empty string rather than leaving it
                // null.
                default:
                    Mensaje = "";
                    break;
            }

        }
        public string Tipo
        {
            get;
            set;
        }
        public string Mensaje
        {
            get;
            set;
        }
    }
}
