/*
 * Declares two mapping methods: Datos, and Elementos over one XML node.
 */
using System.Xml;

namespace Fenberel.Wrapper.Negocio.WSH
{
    public interface IWSHNegocio
    {
        void Datos();
        void Elementos(XmlNode xmlNode);
    }
}
