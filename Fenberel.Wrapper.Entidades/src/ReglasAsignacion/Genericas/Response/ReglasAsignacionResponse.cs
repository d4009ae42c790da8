/*
 * Assignment result whose choice of constructor sets resultadoAsignacion to "OK" or "ERROR".
 */
using System;

namespace Fenberel.Wrapper.Entidades.ReglasAsignacion.Genericas.Response
{
    public class ReglasAsignacionResponse
    {
        public string resultadoAsignacion { get; set; }
        public string descripcion { get; set; }

        public string error { get; set; }

        public ReglasAsignacionResponse(string response)
        {
            this.resultadoAsignacion = "OK";
            this.descripcion = "Puesto Asignado: " + response;
        }
        /// <summary>
        /// A call with one string binds to the constructor above, not this one, because C# prefers
        /// the overload that leaves no optional parameter unfilled. new
        /// ReglasAsignacionResponse("x", null) lands here and sets error to an empty string.
        /// </summary>
        public ReglasAsignacionResponse(string response, Exception excepcion = null)
        {
            this.resultadoAsignacion = "ERROR";
            this.descripcion = response;
            this.error = excepcion != null?excepcion.ToString():string.Empty;
        }
    }
}
