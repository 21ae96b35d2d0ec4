/*
 * Holds a read-only message with a type, an id and text. The overloads differ only in how the id
 * is made: a Guid becomes its string form, and a message reference plus an application transaction
 * id become a file id through RequestResponseHelper.GetMessageFileId.
 */
using System;

namespace Dravora.eDental.Application
{
    public class Message
    {
        public string Type { get; private set; }
        public string MessageId { get; private set; }
        public string MessageText { get; private set; }

        public Message(string type, string messageId, string messageText)
        {
            Type = type;
            MessageId = messageId;
            MessageText = messageText;
        }

        public Message(string type, Guid transactionId, string messageText) : this(type, transactionId.ToString(), messageText)
        {
        }

        public Message(string type, int messageReference, string appTransId, string messageText) 
            : this(type, RequestResponseHelper.GetMessageFileId(messageReference, appTransId), messageText)
        {
        }

        /// <summary>
        /// Turns the Guid into a string and reuses the overload that takes a reference and a string
        /// id.
        /// </summary>
        public Message(string type, int messageReference, Guid appTransId, string messageText)
            : this(type, messageReference, appTransId.ToString(), messageText)
        {
        }
    }
}
