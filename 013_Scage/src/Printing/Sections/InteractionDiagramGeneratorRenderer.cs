/*
 * Builds the printed table of result torsors for an interaction diagram preliminary design. It
 * adds four headers, taking the force and torque units from the parent. It then adds one row per
 * torsor, taken from either the SLS or the ULS list.
 */
#region

using ScageBusinessLibrary.Options;
using Scage.Printing;
using ScageBusinessLibrary.Shared;
using SydeNo.PrintingHelpers.FlowDocTable;
using ViewModels.ViewModel.CircularPreliminaryDesign;
using ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

#endregion

namespace Scage.Printing.Sections;

internal static class InteractionDiagramGeneratorRenderer
{
    #region Public/Internal Static Methods

    public static IDataTable GetResultTorsorTabledata(IInteractionDiagramGeneratorPreliminaryDesignResultViewModel parent, EnumSlsUls slsUls, IProjectInfos projectInfos)
    {
        var table = new DataTable { Columns = [], DataLines = [] };

        table.Columns.Add(Renderer.GetTitle("Situation", string.Empty, 100));
        table.Columns.Add(Renderer.GetTitle("N", parent.ForceUnit, 60));
        table.Columns.Add(Renderer.GetTitle("Mx", parent.TorqueUnit, 60));
        table.Columns.Add(Renderer.GetTitle("My", parent.TorqueUnit, 60));

        // Sls selects SlsTorsorList; every other EnumSlsUls value selects UlsTorsorList.
        foreach (var x in slsUls == EnumSlsUls.Sls ? parent.SlsTorsorList : parent.UlsTorsorList)
            table.DataLines.Add(GetResultTorsorTableLine(x, slsUls, projectInfos));

        return table;
    }

    #endregion

    #region Private Static Methods

    private static IRow GetResultTorsorTableLine(IInteractionDiagramGeneratorPreliminaryDesignResultTorsorViewModel element, EnumSlsUls slsUls, IProjectInfos projectInfos)
    {
        var line = new Row { Cells = [] };

        // This branch must follow the same rule as the list choice in GetResultTorsorTabledata, so
        // an SLS table shows SLS situation names and any other value shows ULS names.
        if (slsUls == EnumSlsUls.Sls)
            line.Cells.Add(Renderer.GetFormattedCell(element.SelectedSlsSituationName));
        else
            line.Cells.Add(Renderer.GetFormattedCell(element.SelectedUlsSituationName));

        // N, Mx and My follow the Situation cell, matching the header order.
        line.Cells.Add(Renderer.GetFormattedCell(element.N.Value, projectInfos));
        line.Cells.Add(Renderer.GetFormattedCell(element.Mx.Value, projectInfos));
        line.Cells.Add(Renderer.GetFormattedCell(element.My.Value, projectInfos));

        return line;
    }

    #endregion
}
