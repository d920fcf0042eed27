/*
 * Interfaces for a tabular result. A titled table has header columns and rows, each cell names its
 * column by id and holds both a display string and a raw value, and a row may nest a sub-table.
 */
using System.Collections.Generic;

namespace Lanvetix.Models
{
    public interface ITable
    {
        string Title { get; set; }
        string Subtitle { get; set; }
        List<ITableHeaderColumn> Columns { get; set; }
        List<ITableRow> Rows { get; set; }
    }

    public interface ITableHeaderColumn
    {
        string Id { get; set; }
        string Label { get; set; }
        DataType DataType { get; set; }
    }

    public interface ITableRow
    {
        List<ITableCell> Cells { get; set; }
        ITable SubTable { get; set; }
    }

    public interface ITableCell
    {
        string ColumnId { get; set; }
        string DisplayValue { get; set; }
        object Value { get; set; }

    }
}
