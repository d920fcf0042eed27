/*
 * Plain data holder pairing a protocol with a string value and two optional time spans.
 */
using System;

namespace Lanvetix.Models
{
    public class ProtocolValue
    {
        public Protocol Protocol { get; set; }
        public string Value { get; set; }
        public TimeSpan? Delay { get; set; }
        public TimeSpan? RepeatInterval { get; set; }
    }
}
