/*
 * Serializable key/value pair whose two strings stay null until a caller assigns them.
 */
using System;
namespace Fenberel.Wrapper.Entidades
{
    [Serializable]
    public class Cabecera
    {
        public Cabecera()
        {

        }
        public string key
        {
            get;
            set;
        }
        public string value
        {
            get;
            set;
        }
    }
}
