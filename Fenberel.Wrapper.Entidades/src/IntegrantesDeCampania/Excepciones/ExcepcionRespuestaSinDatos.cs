/*
 * An exception that differs from ExcepcionFalloEnServicio only by type, with the same three
 * pass-through constructors and no added state.
 */
using System;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Excepciones
{
    public class ExcepcionRespuestaSinDatos : Exception
    {
        public ExcepcionRespuestaSinDatos() : base()
        {
        }

        public ExcepcionRespuestaSinDatos(string message) : base(message)
        {
        }

        public ExcepcionRespuestaSinDatos(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
