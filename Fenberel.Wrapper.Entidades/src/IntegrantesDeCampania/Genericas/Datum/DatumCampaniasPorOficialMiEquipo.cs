/*
 * Wraps a DatosCampania list that the constructor creates empty, so campanias starts non-null and
 * entries can be added directly.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using static System.Net.Mime.MediaTypeNames;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum
{
    public class DatumCampaniasPorOficialMiEquipo
    {
        public DatumCampaniasPorOficialMiEquipo()
        {
            campanias = new List<DatosCampania>();
        }
        public List<DatosCampania> campanias { get; set; }
    }
    
}
