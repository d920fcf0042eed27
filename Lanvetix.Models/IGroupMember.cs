/*
 * Read-only id and type string of a group member.
 */
using System;

namespace Lanvetix.Models
{
    public interface IGroupMember
    {
        string Id { get; }
        string Type { get; }
    }
}
