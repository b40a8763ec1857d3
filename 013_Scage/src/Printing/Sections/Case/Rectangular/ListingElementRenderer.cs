/*
 * Builds the printable tables for a bar listing. GetTableData makes a ten-column table of element
 * lines, and GetSynthesisTableData makes a four-column table of per-bar totals. Each public method
 * creates an empty DataTable and adds titled columns with fixed widths, taking unit labels from
 * the parent listing view model. It then adds one row per source line through the matching private
 * GetDataLine overload. Cells are placed by position, so each row's cell order has to match its
 * table's column order.
 */
using System.Linq;
using System.Windows;
using SydeNo.PrintingHelpers.FlowDocTable;
using ViewModels.ViewModel.Listing;
using ViewModels.ViewModel.Listing.RectangularCage;

namespace Scage.Printing.Sections.Case.Rectangular;

internal static class ListingElementRenderer
{
    public static IDataTable GetTableData(IElementListingViewModel listItem, IModule2ListingViewModel parent)
    {
        // Both lists are created fresh, so each call returns its own independent table.
        DataTable dataTable = new()
        {
            Columns = new(),
            DataLines = new()
        };

        dataTable.Columns.Add(Renderer.GetTitle("Number", 30));
        dataTable.Columns.Add(Renderer.GetTitle("Element", 55));
        dataTable.Columns.Add(Renderer.GetTitle("ID", 55));
        dataTable.Columns.Add(Renderer.GetTitle("NominalDiameter", parent.MillimeterLengthUnit, 85));
        dataTable.Columns.Add(Renderer.GetTitle("Amount", 55));
        dataTable.Columns.Add(Renderer.GetTitle("Length", parent.MeterLengthUnit, 55));
        // This column is kept in a variable so its data can be centred; the other columns keep
        // whatever alignment GetTitle gives them.
        Column dimensions = Renderer.GetTitle("Dimensions", parent.MeterLengthUnit, 175);
        dimensions.DataHorizontalAlignment = TextAlignment.Center;
        dataTable.Columns.Add(dimensions);
        dataTable.Columns.Add(Renderer.GetTitle("Mandrel", parent.MillimeterLengthUnit, 50));
        dataTable.Columns.Add(Renderer.GetTitle("TotalLength", parent.MeterLengthUnit, 100));
        dataTable.Columns.Add(Renderer.GetTitle("Mass", parent.MassUnit, 55));
        // An empty Lines collection yields a table with headers only.
        foreach (IElementListingLine Lines in listItem.Lines)
        {
            dataTable.DataLines.Add(GetDataLine(Lines));
        }

        return dataTable;
    }

    /// <summary>
    /// Cells follow the ten columns of GetTableData in order; adding, removing or moving a column
    /// needs the same change here.
    /// </summary>
    private static IRow GetDataLine(IElementListingLine line)
    {
        Row rowToDataIn = new Row();
        rowToDataIn.Cells = new();
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.Number));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.ElementType));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.Name));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.Diameter));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.Amount));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.Length));
        // Dimension values share one cell, so values 0.40 and 0.60 print as "0.40 | 0.60"; an
        // empty collection gives an empty cell.
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(string.Join(" | ", line.Dimensions)));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.Mandrel));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.TotalLength));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.TotalMass));
        return rowToDataIn;
    }

    public static IDataTable GetSynthesisTableData(IBarTotalSynthesis vmListBarTotalSynthesis, IModule2ListingViewModel parent)
    {
        DataTable dataTable = new()
        {
            Columns = new(),
            DataLines = new()
        };

        dataTable.Columns.Add(Renderer.GetTitle("Name", 100));
        dataTable.Columns.Add(Renderer.GetTitle("LinearMass", parent.MassUnit, 100));
        dataTable.Columns.Add(Renderer.GetTitle("TotalLength", parent.MeterLengthUnit, 100));
        dataTable.Columns.Add(Renderer.GetTitle("TotalMass", parent.MassUnit, 100));
        foreach (IBarSynthesis line in vmListBarTotalSynthesis.BarSynthesis)
        {
            dataTable.DataLines.Add(GetDataLine(line));
        }

        return dataTable;
    }

    /// <summary>
    /// Its four cells follow the Name, LinearMass, TotalLength, TotalMass column order, and they
    /// take the line's ready-formatted text properties.
    /// </summary>
    private static IRow GetDataLine(IBarSynthesis line)
    {
        Row rowToDataIn = new Row();
        rowToDataIn.Cells = new();
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.Name));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.LinearMassText));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.TotalLengthText));
        rowToDataIn.Cells.Add(Renderer.GetFormattedCell(line.TotalMassText));
        return rowToDataIn;
    }
}
