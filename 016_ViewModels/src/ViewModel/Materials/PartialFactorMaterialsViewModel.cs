using Unity;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials
{
    /// <summary>
    /// PartialFactor Card ViewModel for Materials
    /// </summary>
    public class PartialFactorMaterialsViewModel : PartialFactorViewModel, IPartialFactorMaterialsViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="scageFile"></param>
        [InjectionConstructor]
        public PartialFactorMaterialsViewModel(IScageFile scageFile) : base(scageFile)
        {
        }

        /// <summary>
        /// Dictionary of partial factors
        /// </summary>
        protected override IDictionary<Enum, IPartialFactorSet> PartialFactorsDict => _context.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial.PartialFactors;

        /// <summary>
        /// <inheritdoc cref="PartialFactorViewModel.CreateLine(Enum, IPartialFactorSet)"/>
        /// </summary>
        protected override IPartialFactorLineViewModel CreateLine(Enum indentifier, IPartialFactorSet partialFactors)
            => new PartialFactorLineMaterialsViewModel(indentifier, partialFactors);
    }
}
