/*
 * Turns circular cage view models into printable tables. Each public method creates an empty
 * DataTable, adds column headers with units read from the given view model, then appends one row
 * per item of a view-model collection. Each row is built by the matching private line method.
 * Cells are appended in the same order as the headers, so adding, removing or reordering a column
 * needs the same change in its line method. An empty collection gives a table with headers but no
 * rows.
 */
#region

using Providers.DataFormater;
using ScageBusinessLibrary.Options;
using Scage.Printing;
using Scage.Printing.Sections;
using SydeNo.PrintingHelpers.FlowDocTable;
using ViewModels.ViewModel.CircularCage;

#endregion

namespace Scage.Printing.Sections;

internal static class CircularCageRenderer
{
    #region Public/Internal Static Methods

    public static IDataTable GetCagePropertiesTableData(ICircularCageEditorViewModel parent, IProjectInfos projectInfos)
    {
        // Columns and DataLines start as empty collections here because the steps below only call
        // Add on them.
        var table = new DataTable { Columns = [], DataLines = [] };


        table.Columns.Add(Renderer.GetTitle("Element", string.Empty, 40));
        table.Columns.Add(Renderer.GetTitle("Ztop", parent.LengthUnit, 80));
        table.Columns.Add(Renderer.GetTitle("Zbottom", parent.LengthUnit, 80));
        table.Columns.Add(Renderer.GetTitle("Height", parent.LengthUnit, 80));
        table.Columns.Add(Renderer.GetTitle("Mass", parent.MassUnit, 80));

        // One row per cage element, in the collection's order; the line method must keep the five
        // cells in the order of the headers above.
        foreach (var x in parent.CageElementItems)
            table.DataLines.Add(GetCagePropertiesTableLine(x, projectInfos));

        return table;
    }

    public static IDataTable GetLongitudinalBarsTableData(ICircularLongitudinalBarViewModel parent, IProjectInfos projectInfos)
    {
        var table = new DataTable { Columns = [], DataLines = [] };


        table.Columns.Add(Renderer.GetTitle("Number", string.Empty, 40));
        table.Columns.Add(Renderer.GetTitle("d_edge", parent.CentimeterLengthUnit, 80));
        table.Columns.Add(Renderer.GetTitle("Alpha", "°", 80));
        table.Columns.Add(Renderer.GetTitle("Bar", string.Empty, 80));

        // Each bar item becomes one four-cell row matching the Number, d_edge, Alpha and Bar
        // headers.
        foreach (var x in parent.BarItems)
            table.DataLines.Add(GetLongitudinalBarTableLine(x, projectInfos));

        return table;
    }

    public static IDataTable GetTransversalBarsTableData(ICircularCageElementEditorViewModel parent, IProjectInfos projectInfos)
    {
        var table = new DataTable { Columns = [], DataLines = [] };


        table.Columns.Add(Renderer.GetTitle("Ztop", parent.LengthUnit, 80));
        table.Columns.Add(Renderer.GetTitle("Spacing", parent.LengthUnit, 80));
        table.Columns.Add(Renderer.GetTitle("NumberOfCircles", string.Empty, 120));
        table.Columns.Add(Renderer.GetTitle("Bar", string.Empty, 80));
        table.Columns.Add(Renderer.GetTitle("NumberOfLevels", string.Empty, 120));

        // Rows come from this one element's transversal zones, so each cage element gets its own
        // table.
        foreach (var x in parent.TransversalZones)
            table.DataLines.Add(GetTransversalBarTableLine(x, projectInfos));

        return table;
    }

    #endregion

    #region Private Static Methods

    private static IRow GetTransversalBarTableLine(ICircularTransversalZoneViewModel element, IProjectInfos projectInfos)
    {
        var line = new Row { Cells = [] };
        line.Cells.Add(Renderer.GetFormattedCell(element.Ztop.Value, projectInfos));
        line.Cells.Add(Renderer.GetFormattedCell(element.Spacing.Value, projectInfos));
        // The number of bars, bar type and level count text are passed without project infos,
        // unlike the two lengths before them.
        line.Cells.Add(Renderer.GetFormattedCell(element.SelectedNumberOfBars));
        line.Cells.Add(Renderer.GetFormattedCell(element.BarType));
        line.Cells.Add(Renderer.GetFormattedCell(element.LevelsCountText));
        return line;
    }

    private static IRow GetCagePropertiesTableLine(ICircularCageElementEditorViewModel element, IProjectInfos projectInfos)
    {
        var line = new Row { Cells = [] };
        line.Cells.Add(Renderer.GetFormattedCell(element.Number));
        line.Cells.Add(Renderer.GetFormattedCell(element.Ztop.Value, projectInfos));
        line.Cells.Add(Renderer.GetFormattedCell(element.Zbottom.Value, projectInfos));
        line.Cells.Add(Renderer.GetFormattedCell(element.Height, projectInfos));
        line.Cells.Add(Renderer.GetFormattedCell(element.TotalMass, projectInfos));

        return line;
    }

    private static IRow GetLongitudinalBarTableLine(IPositionedBarTypeViewModel element, IProjectInfos projectInfos)
    {
        var line = new Row { Cells = [] };
        line.Cells.Add(Renderer.GetFormattedCell(element.Number));
        // Edge distance gets an explicit CentimeterLength formatter so the printed value agrees
        // with the CentimeterLengthUnit shown in its header.
        line.Cells.Add(Renderer.GetFormattedCell(element.EdgeDistance.Value, projectInfos, x => DataFormatter.Formater(x, EnumDataFormat.CentimeterLength)));
        // Alpha is passed without project infos; its header shows degrees.
        line.Cells.Add(Renderer.GetFormattedCell(element.Alpha.Value));
        line.Cells.Add(Renderer.GetFormattedCell(element.BarType));

        return line;
    }

    #endregion
}
