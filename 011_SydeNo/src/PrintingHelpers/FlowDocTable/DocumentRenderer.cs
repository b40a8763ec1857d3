using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SydeNo.PrintingHelpers.FlowDocTable;

/// <summary>
/// Splits a table into a grid of page-sized Grid elements. Column 0 is repeated on every horizontal
/// page as a leading info column, and the rest of the columns are spread across pages.
/// </summary>
public static class DocumentRenderer
{
    /// <summary>
    /// The pages are ordered by vertical block first, then by horizontal slice within that block.
    /// </summary>
    public static List<Grid> Render(IDataTable dataTable, int maxColumnsPerPage, int maxLinePerPage)
    {
        var columnCount = dataTable.Columns.Count;

        // Column 0 is excluded from this count because every page repeats it. For example, 7
        // columns with maxColumnsPerPage 3 gives (7 - 2) / 3 = 1, so there are two horizontal
        // pages (i = 0, 1).
        var pageCountWidth = (columnCount - 2) / maxColumnsPerPage;
        // With 10 lines and maxLinePerPage 4, (10 - 1) / 4 = 2, so there are three vertical blocks
        // (p = 0, 1, 2); 8 lines give two.
        var pageCountHeight = (dataTable.DataLines.Count - 1) / maxLinePerPage;


        var result = new List<Grid>();

        for (var p = 0; (p <= pageCountHeight); p++)
        {
            for (var i = 0; i <= pageCountWidth; i++)
            {
                // Non-last pages take the shared column plus maxColumnsPerPage others, capped at
                // columnCount. With 7 columns and max 3, page i = 0 gets 4 columns and the last
                // gets 7 - 3 = 4; with 13 columns and max 13 the one page gets all 13.
                var nColumns = i < pageCountWidth ? Math.Min(maxColumnsPerPage + 1, columnCount) : columnCount - i * maxColumnsPerPage;

                // if 0 column, just a info column 
                var grid = new Grid { Margin = new Thickness(0) };

                // the first row is for titles and values
                grid.RowDefinitions.Add(new RowDefinition());
                // the second is the unit row
                grid.RowDefinitions.Add(new RowDefinition());

                for (var n = 0; n < nColumns; n++)
                {
                    // Grid column n > 0 maps to source column n + i * maxColumnsPerPage. For
                    // example, with max 3, page i = 1 shows source columns 0, 4, 5 and 6.
                    var number = n > 0 ? n + i * maxColumnsPerPage : n;
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(dataTable.Columns[number].Width) });
                    var textBlock = new TextBlock();

                    foreach (var titleLine in dataTable.Columns[number].TitleLines)
                    {
                        foreach (var text in titleLine)
                        {
                            var run = new Run
                            {
                                BaselineAlignment = text.BaseLineAlignment,
                                Text = text.Text,
                                FontSize = text.FontSize,
                                Foreground = text.Foreground,
                                FontWeight = text.FontWeight
                            };
                            textBlock.Inlines.Add(run);
                        }

                        if (dataTable.Columns[number].TitleLines.IndexOf(titleLine) < dataTable.Columns[number].TitleLines.Count)
                        {
                            var run = new Run { Text = "\n" };
                            textBlock.Inlines.Add(run);
                        }
                    }

                    textBlock.TextAlignment = dataTable.Columns[number].TitleHorizontalAlignment;
                    textBlock.VerticalAlignment = dataTable.Columns[number].VerticalAlignment;
                    textBlock.TextWrapping = TextWrapping.Wrap;
                    textBlock.Margin = new Thickness(0);

                    Grid.SetRow(textBlock, 0);
                    Grid.SetColumn(textBlock, n);
                    grid.Children.Add(textBlock);
                }

                // The loop stops early once the source lines run out, so a short last block gets
                // fewer rows.
                for (var l = 0; l < maxLinePerPage; l++)
                {
                    var lineNumber = l + p * maxLinePerPage;
                    if (lineNumber >= dataTable.DataLines.Count) break;

                    grid.RowDefinitions.Add(new RowDefinition());
                    var line = dataTable.DataLines[lineNumber];

                    for (var n = 0; n < nColumns; n++)
                    {
                        var number = n > 0 ? n + i * maxColumnsPerPage : n;
                        var textBlock = new TextBlock
                        {
                            Text = line.Cells[number].Text,
                            Foreground = line.Cells[number].Foreground,
                            FontSize = line.Cells[number].FontSize,
                            TextAlignment = dataTable.Columns[number].DataHorizontalAlignment,
                            VerticalAlignment = dataTable.Columns[number].VerticalAlignment,
                            Margin = new Thickness(6, 0, 6, 0),
                        };

                        // Row 0 holds the titles, so data line l goes in grid row l + 1.
                        Grid.SetRow(textBlock, l + 1);
                        Grid.SetColumn(textBlock, n);
                        grid.Children.Add(textBlock);
                    }
                }

                result.Add(grid);
            }
        }

        return result;
    }
}
