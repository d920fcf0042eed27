/*
 * Exception whose message says that no processor with the given name was found for a message type,
 * quoting the type's simple Name.
 */
using System;
using System.Reflection;

namespace Lanvetix.Models.Bus.Exceptions
{
    public class MessageProcessorNotFoundException : Exception
    {
        public MessageProcessorNotFoundException(string messageProcessor, MemberInfo messageType) : base(
            $"No '{messageProcessor}' message processor was found for a message of type '{messageType.Name}'.")
        {
        }
    }
}
