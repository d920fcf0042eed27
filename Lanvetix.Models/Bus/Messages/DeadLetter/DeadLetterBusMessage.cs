using System;

namespace Lanvetix.Models.Bus.Messages.DeadLetter
{
    /// <summary>
    /// A failed message waiting to be retried at RetryDateTime.
    /// </summary>
    public class DeadLetterBusMessage : IBusMessage
    {
        public string CustomerId { get; set; }
        public object Data { get; set; }
        public DeadLetterMessageType MessageType { get; set; }
        public string ObjectId { get; set; }
        public DateTime RetryDateTime { get; set; }
        public string RuleId { get; set; }
        public string TrackingId { get; set; }

        /// <summary>
        /// Picks the subclass by how far off the retry is, then copies every field onto it.
        /// </summary>
        public DeadLetterBusMessage CreateRetryMessage()
        {
            // Whole seconds: 3500 ms away gives 3.5, cast to 3, which picks the 2-second type.
            var secondsTillRetry = (int) (RetryDateTime.Subtract(DateTime.UtcNow).TotalMilliseconds / 1000);

            DeadLetterBusMessage newMessage;

            // A retry time already past gives a negative count and also lands in the 1-second
            // type.
            if (secondsTillRetry < 2)
            {
                newMessage = new DeadLetterBusMessage_1s();
            }
            else if (secondsTillRetry < 4)
            {
                newMessage = new DeadLetterBusMessage_2s();
            }
            else if (secondsTillRetry < 8)
            {
                newMessage = new DeadLetterBusMessage_4s();
            }
            else if (secondsTillRetry < 16)
            {
                newMessage = new DeadLetterBusMessage_8s();
            }
            else if (secondsTillRetry < 30)
            {
                newMessage = new DeadLetterBusMessage_16s();
            }
            else if (secondsTillRetry < 60)
            {
                newMessage = new DeadLetterBusMessage_30s();
            }
            else if (secondsTillRetry < 3600)
            {
                // Anything from 60 seconds up to an hour goes to the 1-minute type.
                newMessage = new DeadLetterBusMessage_1m();
            }
            else if (secondsTillRetry < 86400)
            {
                // Anything from an hour up to a day goes to the 1-hour type; later still goes to
                // the 1-day type.
                newMessage = new DeadLetterBusMessage_1h();
            }
            else
            {
                newMessage = new DeadLetterBusMessage_1d();
            }

            // RetryDateTime is copied unchanged, so calling this again on the new message measures
            // from the same target time.
            newMessage.CustomerId = CustomerId;
            newMessage.MessageType = MessageType;
            newMessage.Data = Data;
            newMessage.RetryDateTime = RetryDateTime;
            newMessage.ObjectId = ObjectId;
            newMessage.RuleId = RuleId;
            newMessage.TrackingId = TrackingId;


            return newMessage;
        }
    }


    // Message that will be retried after 1 second
    public class DeadLetterBusMessage_1s : DeadLetterBusMessage
    {
    }


    // Message that will be retried after 2 seconds
    public class DeadLetterBusMessage_2s : DeadLetterBusMessage
    {
    }


    // Message that will be retried after 4 seconds
    public class DeadLetterBusMessage_4s : DeadLetterBusMessage
    {
    }


    // Message that will be retried after 8 seconds
    public class DeadLetterBusMessage_8s : DeadLetterBusMessage
    {
    }


    // Message that will be retried after 16 seconds
    public class DeadLetterBusMessage_16s : DeadLetterBusMessage
    {
    }


    // Message that will be retried after 30 seconds
    public class DeadLetterBusMessage_30s : DeadLetterBusMessage
    {
    }

    // Message that will be retried after 1 minute
    public class DeadLetterBusMessage_1m : DeadLetterBusMessage
    {
    }

    // Message that will be retried after 1 hour
    public class DeadLetterBusMessage_1h : DeadLetterBusMessage
    {
    }

    // Message that will be retried after 1 day
    public class DeadLetterBusMessage_1d : DeadLetterBusMessage
    {
    }
}
