/*
 * Turns pile preliminary design view-model data into printable table data. Each public method
 * creates a DataTable with empty column and row lists and appends a fixed sequence of headers
 * through Renderer.GetTitle (label, unit text, width). It then walks a view-model collection and
 * adds one row per item through a private line builder. Cells in each row are added in exactly the
 * header order, so the column list and its line builder must be changed together. The torsor table
 * varies its cells by the element's SLS/ULS combination, while the synthesis table copies its
 * values straight through.
 */
using System.Collections.Generic;
using SydeNo.PrintingHelpers.FlowDocTable;
using ViewModels.ViewModel.CircularPreliminaryDesign;

namespace Scage.Printing.Sections.Case.Circular
{
    /// <summary>
    /// Printing rendering class for 
    /// <see cref="IPilePreliminaryDesignTabViewModel"/>
    /// </summary>
    internal static class PilePreliminaryDesignRenderer
    {
        public static IDataTable GetTorsorListTableData(IPilePreliminaryDesignTabViewModel parent, ScageBusinessLibrary.Options.IProjectInfos projectInfos)
        {
            // Both lists are created empty here so the Add calls below have a target; an empty
            // TorsorList yields a table with headers only.
            var data = new DataTable()
            {
                Columns = new List<IColumn>(),
                DataLines = new List<IRow>()
            };

            data.Columns.Add(Renderer.GetTitle("Pile", "", 60));
            data.Columns.Add(Renderer.GetTitle("Combination", "", 100));
            data.Columns.Add(Renderer.GetTitle("Situation", "", 100));
            // Force columns share parent.ForceUnit and moment columns share parent.TorqueUnit, so
            // the headers follow the units chosen in the view model.
            data.Columns.Add(Renderer.GetTitle("N", parent.ForceUnit, 60));
            data.Columns.Add(Renderer.GetTitle("Mx", parent.TorqueUnit, 60));
            data.Columns.Add(Renderer.GetTitle("My", parent.TorqueUnit, 60));
            data.Columns.Add(Renderer.GetTitle("Vx", parent.ForceUnit, 60));
            data.Columns.Add(Renderer.GetTitle("Vy", parent.ForceUnit, 60));

            foreach (IPilePreliminaryDesignTorsorViewModel element in parent.TorsorList)
            {
                data.DataLines.Add(GetTorsorTableLine(element, projectInfos));
            }

            return data;
        }


        public static IDataTable GetTableSynthesisTableData(IPilePreliminaryDesignResultViewModel parent)
        {
            var data = new DataTable()
            {
                Columns = new List<IColumn>(),
                DataLines = new List<IRow>()
            };

            data.Columns.Add(Renderer.GetTitle("Pile", "", 60));
            data.Columns.Add(Renderer.GetTitle("Diameter", parent.LengthUnit, 100));
            data.Columns.Add(Renderer.GetTitle("LongitudinalSteelSection_", parent.AreaUnit, 155));
            // The ratio column uses a literal "%" unit instead of a unit taken from the view
            // model.
            data.Columns.Add(Renderer.GetTitle("LongitudinalSteelRatio", "%", 145));
            data.Columns.Add(Renderer.GetTitle("TransversalSteelSectionText", parent.AreaPerLengthUnit, 155));

            foreach (IPilePreliminaryDesignSynthesisLineViewModel element in parent.SynthesisTable)
            {
                data.DataLines.Add(GetTableSynthesisTableLine(element));
            }

            return data;
        }




        private static IRow GetTorsorTableLine(IPilePreliminaryDesignTorsorViewModel element, ScageBusinessLibrary.Options.IProjectInfos projectInfos)
        {
            var line = new Row()
            {
                Cells = new List<IRunFormattedText>()
            };

            line.Cells.Add(Renderer.GetFormattedCell(element.PileName));
            line.Cells.Add(Renderer.GetFormattedCell(element.SelectedCombinationName));
            // Any combination other than Sls shows the ULS situation name, so exactly one
            // Situation cell is added either way.
            if (element.SelectedCombination == ScageBusinessLibrary.Shared.EnumSlsUls.Sls)
            {
                line.Cells.Add(Renderer.GetFormattedCell(element.SelectedSlsSituationName));
            }
            else
            {
                line.Cells.Add(Renderer.GetFormattedCell(element.SelectedUlsSituationName));
            }
            // Numeric values go through the overload that also takes projectInfos, unlike the name
            // cells above.
            line.Cells.Add(Renderer.GetFormattedCell(element.N.Value, projectInfos));
            line.Cells.Add(Renderer.GetFormattedCell(element.Mx.Value, projectInfos));
            line.Cells.Add(Renderer.GetFormattedCell(element.My.Value, projectInfos));
            // Shear is printed only for Uls; other combinations get two "-" cells so the row still
            // has eight cells. For example, an Sls row reads Pile, combination, SLS situation, N,
            // Mx, My, -, -.
            if (element.SelectedCombination == ScageBusinessLibrary.Shared.EnumSlsUls.Uls)
            {
                line.Cells.Add(Renderer.GetFormattedCell(element.Vx.Value, projectInfos));
                line.Cells.Add(Renderer.GetFormattedCell(element.Vy.Value, projectInfos));
            }
            else
            {
                line.Cells.Add(Renderer.GetFormattedCell("-"));
                line.Cells.Add(Renderer.GetFormattedCell("-"));
            }

            return line;
        }

        private static IRow GetTableSynthesisTableLine(IPilePreliminaryDesignSynthesisLineViewModel element)
        {
            Row line = new()
            {
                Cells = new List<IRunFormattedText>()
            };

            line.Cells.Add(Renderer.GetFormattedCell(element.PileName));
            line.Cells.Add(Renderer.GetFormattedCell(element.Diameter));
            line.Cells.Add(Renderer.GetFormattedCell(element.LongitudinalSteelSection));
            line.Cells.Add(Renderer.GetFormattedCell(element.LongitudinalSteelRatio));
            line.Cells.Add(Renderer.GetFormattedCell(element.TransversalSteelSection));

            return line;
        }
    }
}
