/*
 * Declares the materials page as five read-only sub view models (partial factors, concrete, steel,
 * stress curves and standard annex) plus a single read-only IsValid flag.
 */
namespace ViewModels.ViewModel.Materials
{
    using ScageBusinessLibrary;
    using SydeNo.ViewModels;

    public interface IMaterialsViewModel : IUndoableDataVm<IScageFile>
    {
        IPartialFactorMaterialsViewModel PartialFactors { get; }
        IConcreteEditorMaterialsViewModel ConcreteEditor { get; }
        ISteelEditorMaterialsViewModel SteelEditor { get; }
        IStressesCurvesViewModel StressesCharts { get; }
        IStandardAnnexMaterialsViewModel StandardAnnex { get; }
        bool IsValid { get; }
    }
}
