/*
 * Builds log lines prefixed with a fixed id and an origin that can be changed. Get("x") gives
 * "<id> - <origen> - x", and the TipoLog overload gives "<id> - <origen> - <tipo>: x". Enum values
 * print as their names, and MessageId returns the id text.
 */
using System;

namespace Fenberel.Wrapper.Entidades.Log
{
    public class Logueo
    {
        private string _id = string.Empty;
        private string _origen = string.Empty;
        public Logueo(Guid idLog, OrigenExterno origenExterno)
        {
            _id = idLog.ToString();
            _origen = origenExterno.ToString();
        }

        public void setOrigen(OrigenExterno origenExterno)
        {
            _origen = origenExterno.ToString();
        }
        public string Get(string mensaje)
        {
            return _id + " - " + _origen + " - " + mensaje;
        }

        public string Get(string mensaje, TipoLog tipoLog)
        {
            return _id + " - " + _origen + " - " + tipoLog.ToString() + ": " + mensaje;
        }

        public string MessageId {
            get => _id;
        }
    }
}
