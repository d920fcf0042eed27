/*
 * Exception saying that no publisher exists for a message type. Its three constructors add the
 * customer id, and then a free-text message, to the text.
 */
using System;
using System.Reflection;

namespace Lanvetix.Models.Bus.Exceptions
{
    public class PublisherNotFoundException : Exception
    {
        /// <summary>
        /// Only messageType.Name is read, so a null type throws NullReferenceException while the
        /// message is built.
        /// </summary>
        public PublisherNotFoundException(MemberInfo messageType) : base($"No publisher exists. MessageType: '{messageType.Name}'")
        {
        }

        public PublisherNotFoundException(MemberInfo messageType, string customerId) : base(
            $"No publisher exists. MessageType: '{messageType.Name}', CustomerId: '{customerId}'")
        {
        }

        public PublisherNotFoundException(MemberInfo messageType, string customerId, string message) : base(
            $"No publisher exists. MessageType: '{messageType.Name}', CustomerId: '{customerId}', Message: {message}")
        {
        }
    }
}
