/*
 * Entry type for CampaniasPorOficial. Its constructor creates officials, treatments and
 * additional_data empty. It matches DatumCampanias except that it has no propensity, its start and
 * end dates are untyped objects that stay null when absent, and additional_data is a list of
 * untyped objects.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas.Datum
{
    public class DatumCampaniasPorOficial
    {
        public DatumCampaniasPorOficial()
        {
            officials = new List<string>();
            treatments = new List<Treatment>();
            additional_data = new List<object>();
        }
        public string official { get; set; }
        public string campaign_code { get; set; }
        public string campaign_name { get; set; }
        public object campaign_start_date { get; set; }
        public object campaign_end_date { get; set; }
        public string offer_code { get; set; }
        public string offer_name { get; set; }
        public string channel { get; set; }
        public string campaign_type { get; set; }
        public string category { get; set; }
        public string sub_category { get; set; }
        public string objetive { get; set; }
        public List<string> officials { get; set; }
        public List<Treatment> treatments { get; set; }
        public List<object> additional_data { get; set; }
    }
    
}
