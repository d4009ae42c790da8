/*
 * One campaign entry whose constructor creates treatments, additional_data and officials empty, so
 * they start non-null. The start and end dates are longs that default to 0, unlike the
 * object-typed dates of DatumCampaniasPorOficial. additional_data holds Additional_Data key and
 * value pairs rather than untyped objects. propensity is untyped, and official is a single string
 * kept beside the officials list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum
{
    public class DatumCampanias
    {
        public DatumCampanias()
        {
            treatments = new List<Treatment>();
            additional_data = new List<Additional_Data>();
            officials = new List<string>();
        }
        public string official { get; set; }
        public object propensity { get; set; }
        public string campaign_code { get; set; }
        public string campaign_name { get; set; }
        public long campaign_start_date { get; set; }
        public long campaign_end_date { get; set; }
        public string offer_code { get; set; }
        public string offer_name { get; set; }
        public string channel { get; set; }
        public string campaign_type { get; set; }
        public string category { get; set; }
        public string sub_category { get; set; }
        public string objetive { get; set; }
        public List<string> officials { get; set; }
        public List<Treatment> treatments { get; set; }
        public List<Additional_Data> additional_data { get; set; }
    }
}
