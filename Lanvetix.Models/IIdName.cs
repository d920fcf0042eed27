/*
 * Read-only id and name pair for named items.
 */
namespace Lanvetix.Models
{
    public interface IIdName
    {
        string Id { get; }
        string Name { get; }
    }
}
