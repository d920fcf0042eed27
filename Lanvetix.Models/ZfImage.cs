/*
 * Image record of an id, a name, and a data URI string.
 */
namespace Lanvetix.Models
{
    public class ZfImage
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string DataUri { get; set; }
    }
}
