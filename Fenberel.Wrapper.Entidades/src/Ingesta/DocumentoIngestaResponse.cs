/*
 * Result of an ingestion call. With no exception, resultado is "OK" and error stays null. With an
 * exception, resultado is "ERROR" and error holds the exception's full ToString text.
 */
using System;

namespace Fenberel.Wrapper.Entidades.Ingesta
{
    public class DocumentoIngestaResponse
    {
        public string resultado { get; set; }
        public string error { get; set; }

        public DocumentoIngestaResponse(Exception excepcion = null)
        {
            if (excepcion != null)
            {
                resultado = "ERROR";
                error = excepcion.ToString();
            }
            else
            {
                resultado = "OK";
            }
        }
    }
}
