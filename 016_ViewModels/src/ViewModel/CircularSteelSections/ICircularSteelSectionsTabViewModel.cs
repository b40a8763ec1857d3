/*
 * Declares the contract for a tab showing a circular cage's steel-section results. It inherits
 * phase and envelope selection from its base interface, with envelope items typed as steel-section
 * view models. It adds a cage editor, an elevation drawing service and a set of graph-with-table
 * view models. Every graph except InteractionDiagramOxyModel has a read-only bool flag declared
 * just before it. GetUlsShearForceVerifications is the only method, and only the editor and the
 * elevation drawing service can be set.
 */
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.InteractiveDrawing.Utils;
using SydeNo.ViewModels;
using ViewModels.ViewModel.CircularCage;
using ViewModels.ViewModel.Shared;
using ViewModels.ViewModel.Shared.PhaseEnvelope;
using ViewModels.ViewModel.SteelSections;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ViewModels.ViewModel.PhasesEnvelopes;
using Providers.DrawingService.CircularSection;
using System.Collections.Generic;

namespace ViewModels.ViewModel.CircularSteelSections
{
    public interface ICircularSteelSectionsTabViewModel : IPhasesEnvelopesBasedViewModel<IEnvelopesSteelSectionViewmodel>
    {
        ICircularCageEditorViewModel CircularCageEditor { get; set; }
        /// <summary>
        /// Generic over the circular cage and project types and settable.
        /// SectionGeometrySlsStressDrawingService below has its own dedicated interface instead and
        /// is read-only.
        /// </summary>
        IDrawingService<ICircularCage, IScageProject> ElevationDrawingService { get; set; }

        bool ShowTauFlexuralMobilised { get; }
        IGraphWithTableViewModel TauFlexuralMobilised { get; }

        // Axial resistance, compression and tension
        bool ShowAxialForces { get; }
        IGraphWithTableViewModel AxialForces { get; }

        // Bending resistance M
        bool ShowMCombined { get; }
        IGraphWithTableViewModel MCombined { get; }
        /// <summary>
        /// Returned as IReadOnlyList, so callers cannot add or remove items through this reference.
        /// </summary>
        IReadOnlyList<CircularResultsUlsViewModel> GetUlsShearForceVerifications();

        bool ShowTauShearMobilised { get; }
        IGraphWithTableViewModel TauShearMobilised { get; }

        // Shear force V
        bool ShowVCombined { get; }
        IGraphWithTableViewModel VCombined { get; }

        // Longitudinal section part for Uls verifications
        bool ShowLongitudinalSteelSection { get; }
        IGraphWithTableViewModel LongitudinalSteelSection { get; }

        // Transversal section part for Uls verifications
        bool ShowTransversalSteelSection { get; }
        IGraphWithTableViewModel TransversalSteelSection { get; }
        /// <summary>
        /// Has no Show flag of its own, unlike the graphs around it.
        /// </summary>
        IGraphWithTableViewModel InteractionDiagramOxyModel { get; }

        // Sls resistance critical point in stresses
        bool ShowSlsStresDiagram { get; }
        IGraphWithTableViewModel SlsStresDiagramOxyModel { get; }
        bool ShowTensileSteelStress { get; }
        IGraphWithTableViewModel TensileSteelStress { get; }
        bool ShowConcreteCompressiveStress { get; }
        IGraphWithTableViewModel ConcreteCompressiveStress { get; }

        //Crack resistance
        bool ShowCircularSlsCrack { get; }
        IGraphWithTableViewModel CircularSlsCrack { get; }

        //StressesAndCracking
        ICircularCageSectionGeometrySlsStressDrawingService SectionGeometrySlsStressDrawingService { get; }
    }
}
