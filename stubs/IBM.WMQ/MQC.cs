// Stand-in for IBM's MQ .NET client (IBM.WMQ, not served here): the constants the code uses,
// with IBM MQ's values.
namespace IBM.WMQ
{
    public static class MQC
    {
        public const int MQOO_INPUT_SHARED = 2;
        public const int MQOO_BROWSE = 8;
        public const int MQOO_OUTPUT = 16;
        public const int MQMT_REPLY = 2;
        public const int MQMT_DATAGRAM = 8;
        public const string MQFMT_STRING = "MQSTR   ";
        public const string MQFMT_NONE = "        ";
        public const int MQGMO_WAIT = 1;
        public const int MQTOPIC_OPEN_AS_PUBLICATION = 2;
        public const int MQSO_CREATE = 2;
        public const int MQSO_FAIL_IF_QUIESCING = 8192;
        public const int MQRC_NO_MSG_AVAILABLE = 2033;
    }
}
