/*
 * Basic card data shared by credit and debit cards: number, holder, expiration as a string,
 * nullable flags and a cached-data date string.
 */
namespace Fenberel.Wrapper.Entidades.Tenencias.Tarjetas
{
    public class CardBasic
    {
        public string card_expiration_date { get; set; }
        public string card_number { get; set; }
        public string card_holder_name { get; set; }
        public bool? renovation_flag { get; set; }
        public bool? cached_data { get; set; }
        public string cached_data_date { get; set; }
        public string card_id_pom { get; set; }
        public string type { get; set; }
    }
}
