/*
 * Communication media numbered from 1. Push is obsolete, and Sms is 2.
 */
using System;

namespace Lanvetix.Models
{
    public enum CommunicationMedium
    {
        [Obsolete]
        Push = 1,
        Sms,
        Email,
        Session
    }
}
