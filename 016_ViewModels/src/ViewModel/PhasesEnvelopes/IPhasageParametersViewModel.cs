/*
 * Declares phasage parameters: a maximum calculation step as an observable Length with its unit
 * label, settable legend texts for both sides of the graph, and flags for the phases graph and
 * initial moment.
 */
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;
using ScageBusinessLibrary;
using UnitsNet;

namespace ViewModels.ViewModel.PhasesEnvelopes
{
    public interface IPhasageParametersViewModel: IDataViewModelBased
    {
        string LengthUnit { get; }
        IObservableProperty<Length> MaxCalculationStep { get; }
        /// <summary>
        /// Read-only, whereas ShowInitialMoment below can be set.
        /// </summary>
        bool ShowDisplayInitialMoment { get; }
        bool ShowInitialMoment { get; set; }
        string LeftLegendOfGraph { get; set; }
        string RightLegendOfGraph { get; set; }
        bool ShowPhasesGraph { get; set; }
    }
}
