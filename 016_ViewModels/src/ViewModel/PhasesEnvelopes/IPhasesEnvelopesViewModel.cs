/*
 * Declares the phases and envelopes page. It inherits envelope selection over IEnvelopesViewModel
 * items and exposes the phases view model. It offers seven graph-with-table view models for
 * moments, axial forces and shear forces, including X and Y variants, each preceded by a read-only
 * Show flag.
 */
using ScageBusinessLibrary;
using SydeNo.GraphWithTable.ViewModel;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.ViewModel.PhasesEnvelopes
{
    public interface IPhasesEnvelopesViewModel : IPhasesEnvelopesBasedViewModel<IEnvelopesViewModel>
    {
        IPhasesViewModel PhasesViewModel { get; }
        bool ShowBendingMoments { get; }
        IGraphWithTableViewModel BendingMoments { get; }
        bool ShowAxialForces { get; }
        IGraphWithTableViewModel AxialForces { get; }
        bool ShowShearForces { get; }
        IGraphWithTableViewModel ShearForces { get; }
        bool ShowBendingMomentsX { get; }
        IGraphWithTableViewModel BendingMomentsX { get; }
        bool ShowBendingMomentsY { get; }
        IGraphWithTableViewModel BendingMomentsY { get; }
        bool ShowShearForcesX { get; }
        IGraphWithTableViewModel ShearForcesX { get; }
        bool ShowShearForcesY { get; }
        IGraphWithTableViewModel ShearForcesY { get; }
    }
}
