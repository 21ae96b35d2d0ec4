/*
 * Settings for a message's transaction header. The constructor stamps DateTime with the current
 * UTC time, and ToString shows only the date part.
 */
using System;
using Dravora.eDental.Infrastructure;

namespace Dravora.eDental.Application.Xml
{
    public class TransactionHeader
    {
        public TransactionHeader()
        {
            DateTime = Clock.UtcNow;
        }

        public MsgPriority Priority { get; set; }
        public MsgStatus Status { get; set; }
        public int Sttl { get; set; }
        public Guid TransactionId { get; set; }
        public DateTime DateTime { get; set; }

        public override string ToString() => $"{Priority}, {Status}, {Sttl}, {TransactionId}, {DateTime:dd-MMM-yyyy}";
    }
}
