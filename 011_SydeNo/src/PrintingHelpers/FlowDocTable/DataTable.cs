/*
 * Pairs a list of column definitions with the list of data rows.
 */
using System.Collections.Generic;

namespace SydeNo.PrintingHelpers.FlowDocTable
{
    public class DataTable : IDataTable
    {
        public List<IColumn> Columns { get; set; }

        public List<IRow> DataLines { get; set; }
    }
}
