using Unity;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials
{
    /// <summary>
    /// Use of Annexes ViewModel Materials
    /// </summary>
    /// <param name="scageFile">Instance of <see cref="IScageFile"/></param>
    public class StandardAnnexMaterialsViewModel(IScageFile scageFile) : StandardAnnexViewModel(scageFile), IStandardAnnexMaterialsViewModel
    {
        /// <summary>
        /// Wall material
        /// </summary>
        protected override IWallMaterial WallMaterial => _context.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial;

        /// <summary>
        /// <inheritdoc cref="ViewModels.ViewModel.Shared.StandardAnnexViewModel.Notify"/>
        /// </summary>
        protected override void Notify()
            => ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.All));
    }
}
