/*
 * Builds an interaction-diagram chart helper for circular load section results. It sets each
 * selector to a ULS field of a result: the positive and negative diagrams and their concrete-only
 * variants. The equivalent torsor is wrapped in a one-element list so the helper plots it as a
 * single marker. GetRatio is left unset, so the helper draws no ratio labels and keeps the 5%
 * lower Y margin.
 */
using OxyPlot;
using Providers.DataFormater;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.Localisation;
using UnitsNet;
using ViewModels.Shared;
using ScageBusinessLibrary.Results.Circular;

namespace ViewModels.ViewModel.Charts;

public static class CircularUlsInteractionDiagramChartHelperFactory
{
    public static InteractionDiagramChartHelper<ICircularLoadSectionResult> Create(IProjectInfos infos)
    {
        return new InteractionDiagramChartHelper<ICircularLoadSectionResult>(infos)
        {
            GetPositiveInteractionDiagram = x =>
                x.UlsCircularResults.UlsInteractionDiagram.UlsPositiveInteractionDiagram,

            GetNegativeInteractionDiagram = x =>
                x.UlsCircularResults.UlsInteractionDiagram.UlsNegativeInteractionDiagram,

            GetPositiveInteractionDiagramOnlyConcrete = x =>
                x.UlsCircularResults.UlsInteractionDiagram.UlsPositiveDiagramInteractionOnlyConcrete,

            GetNegativeInteractionDiagramOnlyConcrete = x =>
                x.UlsCircularResults.UlsInteractionDiagram.UlsNegativeDiagramInteractionOnlyConcrete,

            GetEquivalentTorsor = x =>
                new List<Tuple<Force, Torque>>
                {
                    x.UlsCircularResults.EquivalentTorsor
                }
        };
    }
}
