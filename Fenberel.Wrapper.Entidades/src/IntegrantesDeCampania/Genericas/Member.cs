/*
 * A member id with two lists that the constructor creates empty: untyped answers and
 * CustomerVariable entries. member_id stays null until set.
 */
using System.Collections.Generic;

namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas
{
    public class Member
    {
        public Member()
        {
            answers = new List<object>();
            customer_variables = new List<CustomerVariable>();
        }
        public string member_id { get; set; }
        public List<object> answers { get; set; }
        public List<CustomerVariable> customer_variables { get; set; }
    }
}
