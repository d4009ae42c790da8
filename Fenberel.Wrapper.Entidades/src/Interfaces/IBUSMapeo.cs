/*
 * Declares three void methods; only Elementos takes input, an XML node.
 */
namespace Fenberel.Wrapper.Entidades.Interfaces
{
    public interface IBUSMapeo
    {
        void QUATEVOResultadoOperacion();
        void Datos();
        void Elementos(System.Xml.XmlNode xmlNode);
    }
}
