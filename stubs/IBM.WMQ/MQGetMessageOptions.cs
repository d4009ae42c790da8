// Stand-in for IBM's MQ .NET client (IBM.WMQ, not served here): how long a get waits.
namespace IBM.WMQ
{
    public class MQGetMessageOptions
    {
        /// <summary>
        /// Milliseconds to wait for a message when Options has MQGMO_WAIT; -1 waits for ever.
        /// </summary>
        public int WaitInterval { get; set; }

        public int Options { get; set; }
    }
}
