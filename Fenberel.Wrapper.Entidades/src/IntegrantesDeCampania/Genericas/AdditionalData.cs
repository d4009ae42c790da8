/*
 * A name, type and value triple, all strings, each null until set.
 */
using System.Xml.Serialization;
namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas
{
    public class AdditionalData
    {
        public string name { get; set; }
        public string type { get; set; }
        public string value { get; set; }
    }
}
