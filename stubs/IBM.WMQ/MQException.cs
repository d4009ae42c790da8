// Stand-in for IBM's MQ .NET client (IBM.WMQ, not served here): an MQ failure with its reason code.
using System;

namespace IBM.WMQ
{
    public class MQException : Exception
    {
        public MQException(int completionCode, int reasonCode)
            : base("MQ reason code " + reasonCode)
        {
            this.CompletionCode = completionCode;
            this.ReasonCode = reasonCode;
        }

        public int CompletionCode { get; private set; }

        public int ReasonCode { get; private set; }
    }
}
