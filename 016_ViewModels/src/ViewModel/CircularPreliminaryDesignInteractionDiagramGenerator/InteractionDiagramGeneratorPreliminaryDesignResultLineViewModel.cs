/*
 * Shows one diameter's analysis result. It formats the diameter and lists the steel ratios as
 * percentages. Its sub-lines start with the "All" entry, followed by one entry per steel-ratio
 * result in the result's order.
 */
using SydeNo.ModelUtils;
using System.Linq;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Circular;
using ViewModels.ViewModel.Shared;
using System.Collections.ObjectModel;
using Providers.DataFormater;
using System;
using SydeNo.ViewModels;

// pour désactiver et réactiver le warning en linux
#nullable disable

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator;

public class InteractionDiagramGeneratorPreliminaryDesignResultLineViewModel : UndoableDataVm<IScageFile>, IInteractionDiagramGeneratorPreliminaryDesignResultLineViewModel
{
    public ObservableCollection<IInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel> SubLines { get; } = new();

    public InteractionDiagramGeneratorPreliminaryDesignResultLineViewModel(IScageFile context, ICircularPreliminaryDesignDiameterAnalysisResults line) : base(context)
    {
        Line = line;

        // The "All" entry is added first, so it is always at index 0, ahead of the per-ratio
        // sub-lines.
        SubLines.Add(new AllInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel(context));

        line.SteelRatioAnalysisResults.ForEach(x =>
        {
            SubLines.Add(new InteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel(context, x));
        });
    }

    public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

    public ICircularPreliminaryDesignDiameterAnalysisResults Line { get; }
    public string Diameter => Line is null ? null : DataFormatter.Formater(Line.Diameter, EnumDataFormat.MilimeterLength).Get(_context.ProjectInfos.UnitSystem, "");

    /// <summary>
    /// Each ratio becomes a percentage rounded to two places, for example 0.01234 → 1.234 → 1.23. A
    /// null entry becomes NaN. A new collection is built on every read.
    /// </summary>
    public ObservableCollection<string> SteelRatio => new ObservableCollection<string>( Line?.SteelRatioAnalysisResults.Select(x => DataFormatter.Getter(Math.Round(x?.SteelRatio * 100 ?? double.NaN, 2))).ToList());
}
