/*
 * Table data as a list of columns plus a list of rows.
 */
using System.Collections.Generic;

namespace SydeNo.PrintingHelpers.FlowDocTable
{
    public interface IDataTable
    {
        List<IColumn> Columns { get; set; }
        List<IRow> DataLines { get; set; }
    }
}
