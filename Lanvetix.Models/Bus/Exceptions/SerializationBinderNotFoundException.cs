/*
 * Exception stating that no serialization binder with the given name was found, with the name
 * quoted.
 */
using System;

namespace Lanvetix.Models.Bus.Exceptions
{
    public class SerializationBinderNotFoundException : Exception
    {
        public SerializationBinderNotFoundException(string serializationBinder) : base(
            $"No serialization binder with the name '{serializationBinder}' was found.")
        {
        }
    }
}
