/*
 * An exception type with the three usual Exception constructors, each passing straight to the
 * base; it adds no state of its own.
 */
using System;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Excepciones
{
    public class ExcepcionFalloEnServicio : Exception
    {
        public ExcepcionFalloEnServicio() : base()
        {
        }

        public ExcepcionFalloEnServicio(string message) : base(message)
        {
        }

        public ExcepcionFalloEnServicio(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
