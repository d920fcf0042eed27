/*
 * Kinds of value a field or column can hold. Each is pinned to an explicit number, from None = 0
 * to Boolean = 13.
 */
using System;

namespace Lanvetix.Models
{
    public enum DataType
    {
        None = 0,
        String = 1,
        Numeric = 2,
        Currency = 3,
        Date = 4,
        Time = 5,
        DateTime = 6,
        Binary = 7,
        IdName = 8,
        SubIdName = 9,
        Point = 10,
        Polygon = 11,
        TimeSpan = 12,
        Boolean = 13
    }
}
