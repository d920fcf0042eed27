/*
 * Obsolete-marked flat record of id, name and object type plus a sub-object id and name, all plain
 * strings.
 */
using Newtonsoft.Json;
using System;

namespace Lanvetix.Models
{
    [Obsolete("This is for v1 compatibility only")]
    public class SubIdNameV1
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string ObjectType { get; set; }
        public string SubIObjectId { get; set; }
        public string SubIObjectName { get; set; }
    }
}
