/*
 * Request that pairs an Arrangement, which names the host id and treatment code, with an Answer
 * made of code, channel, next contact date, description, reason and phone, all strings. The
 * constructor creates both objects, so their fields can be set directly.
 */
namespace Fenberel.Wrapper.Entidades.IntegrantesDeCampania.Genericas
{
    public class RespuestaCampaniaRequest
    {
        public RespuestaCampaniaRequest()
        {
            arrangement = new Arrangement();
            answer = new Answer();
        }

        public Arrangement arrangement { get; set; }
        public Answer answer { get; set; }
    }

    public class Answer
    {
        public string code { get; set; }
        public string id_channel { get; set; }
        public string next_contact_date { get; set; }
        public string description { get; set; }
        public string reason { get; set; }
        public string contact_phone { get; set; }
    }

    public class Arrangement
    {
        public string id_host { get; set; }
        public string treatment_code { get; set; }
    }
}
