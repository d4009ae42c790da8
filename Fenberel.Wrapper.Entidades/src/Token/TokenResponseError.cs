/*
 * Wraps a token error response as Meta, a DatumTokenResponseError list and ErrorsToken entries,
 * built from a raw response string.
 */
namespace Fenberel.Wrapper.Entidades.Token
{
    using Fenberel.Wrapper.Entidades.Enums;
    using Fenberel.Wrapper.Entidades.Token.Genericas;
    using System;
    using System.Collections.Generic;

    [Serializable()]
    public class TokenResponseError
    {
        public TokenResponseError()
        {
        }

        /// <summary>
        /// Takes the event but sets nothing, leaving all three properties null.
        /// </summary>
        public TokenResponseError(Evento evento)
        {
        }

        /// <summary>
        /// Reads all three sections unconditionally; no error check gates the data section here.
        /// </summary>
        public TokenResponseError(string response)
        {
            Meta = (Meta)Funciones.ObtenerSeccion(response, "meta");
            Datum = (List<DatumTokenResponseError>)Funciones.ObtenerSeccion(response, "dataTokenResponseError");
            Errors = (List<ErrorsToken>)Funciones.ObtenerSeccion(response, "errorsToken");
        }

        public Meta Meta { get; set; }
        public List<DatumTokenResponseError> Datum { get; set; }
        public List<ErrorsToken> Errors { get; set; }
    }
}
