/*
 * Permission bits that combine, so Read | Update = 3 and Create | Delete = 12.
 */
using System;

namespace Lanvetix.Models
{
    [Flags]
    public enum Permission
    {
        None = 0,
        Read = 1,
        Update = 2,
        Create = 4,
        Delete = 8
    }
}
