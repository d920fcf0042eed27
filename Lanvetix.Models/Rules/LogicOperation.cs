/*
 * Declares the enum LogicOperation; it defines no named values.
 */
namespace Lanvetix.Models.Rules
{
    public enum LogicOperation
    {
    }
}
