namespace ViewModels.ViewModel.Cage;

using System;
using System.Windows;

using Common;

using OxyPlot;

using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.RectangularCage;

using SydeNo.GraphWithTable.ViewModel;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;

using ViewModels.ViewModel.Cards;
using ViewModels.ViewModel.Shared;

using Length = UnitsNet.Length;

/// <summary>
/// Interface du cage result view model.
/// </summary>
public interface ICageResultViewModel : IAbstractCageResultViewModel, IContainsResultViewModel
{
    /// <summary>
    /// LongitudinalGraph.
    /// </summary>
    public IGraphWithTableViewModel LongitudinalGraph { get; }

    /// <summary>
    /// TransversalGraph.
    /// </summary>
    public IGraphWithTableViewModel TransversalGraph { get; }

    /// <summary>
    /// Select a level.
    /// </summary>
    Action<Point, DataPoint, int> SelectLevel { get; set; }

    /// <summary>
    /// DrawingService.
    /// </summary>
    public IDrawingService<IRectangularCage, IScageProject> DrawingService { get; }
}
