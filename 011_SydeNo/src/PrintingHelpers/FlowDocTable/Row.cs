/*
 * One table line; the renderer reads Cells by column index.
 */
using System.Collections.Generic;

namespace SydeNo.PrintingHelpers.FlowDocTable;

public class Row : IRow
{
    public List<IRunFormattedText> Cells { get; set; }

    public Row() {}
}
