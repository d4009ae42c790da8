/*
 * A treatment with its code, untyped run and offer dates, and four lists that the constructor
 * creates empty: offer variables, products, Member entries and ValidAnswer entries. ValidAnswer
 * pairs id and name strings with an int flow_id that defaults to 0.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas
{
    public class Treatment
    {
        public Treatment()
        {
            members = new List<Member>();
            valid_answers = new List<ValidAnswer>();
            offer_variable = new List<object>();
            products = new List<object>();
        }
        public string treatment_code { get; set; }
        public object run_date_time { get; set; }
        public object offer_start_date { get; set; }
        public object offer_end_date { get; set; }
        public List<object> offer_variable { get; set; }
        public List<object> products { get; set; }
        public List<Member> members { get; set; }
        public List<ValidAnswer> valid_answers { get; set; }
    }

    public class ValidAnswer
    {
        public string id { get; set; }
        public string name { get; set; }
        public int flow_id { get; set; }
    }
}
