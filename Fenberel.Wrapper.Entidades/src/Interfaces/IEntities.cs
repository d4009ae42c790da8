/*
 * Declares a single method that takes a TipoEventoEnum outcome and returns a list of Errors.
 */
using Fenberel.Wrapper.Entidades.Enums;
using Microsoft.Xrm.Sdk;
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.Interfaces
{
    /// <summary>
    /// Interfaz de Entidades
    /// </summary>
    public interface IEntities
    {
        List<Errors> CargarError(TipoEventoEnum tipoEventoEnum);
    }
}
