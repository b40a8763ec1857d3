/*
 * One table row as a list of formatted text cells.
 */
using System.Collections.Generic;

namespace SydeNo.PrintingHelpers.FlowDocTable
{
    public interface IRow
    {
        List<IRunFormattedText> Cells { get; set; }
    }
}
