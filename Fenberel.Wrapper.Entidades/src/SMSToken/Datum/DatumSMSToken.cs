/*
 * Payload types for SMS token responses: one carries the token's lifetime in seconds as an int,
 * the other has no members.
 */
namespace Fenberel.Wrapper.Entidades.SMSToken.Datum
{
    public class DatumSMSToken
    {
        public DatumSMSToken()
        {
            expires_in_seconds = 0;
        }

        public int expires_in_seconds { get; set; }
    }

    public class DatumSMSTokenValidator
    {
        public DatumSMSTokenValidator()
        {
        }
    }
}
