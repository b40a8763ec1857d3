/*
 * Holds one table column's display settings: title lines built from formatted text runs, title and
 * data horizontal alignment, vertical alignment and width.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SydeNo.PrintingHelpers.FlowDocTable
{
    public class Column : IColumn
    {
        // Affichage
        public List<List<IRunFormattedText>> TitleLines { get; set; }
        public TextAlignment TitleHorizontalAlignment { get; set; }
        public TextAlignment DataHorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public double Width { get; set; }
    }
}
