/*
 * Outcome wrapper: built without an exception it reads OK and leaves error null; built with one it
 * reads ERROR, and error holds the exception's full ToString text.
 */
using System;

namespace Fenberel.Wrapper.Entidades.AzureAd.Response
{
    public class AzureAdResponse
    {
        public string resultado { get; set; }
        public string error { get; set; }

        public AzureAdResponse(Exception excepcion = null)
        {
            if (excepcion != null)
            {
                this.resultado = "ERROR";
                this.error = excepcion.ToString();
            }
            else
            {
                this.resultado = "OK";
            }
        }
    }
}
