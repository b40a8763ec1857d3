using Unity;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials
{
    /// <summary>
    /// Steel Editor ViewModel Materials
    /// </summary>
    public class SteelEditorMaterialsViewModel : SteelEditorViewModel, ISteelEditorMaterialsViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="scageFile"></param>
        [InjectionConstructor]
        public SteelEditorMaterialsViewModel(IScageFile scageFile) : base(scageFile)
        {
        }

        /// <summary>
        /// Steel
        /// </summary>
        protected override ISteel Steel => _context.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial.Steel;

        /// <summary>
        /// <inheritdoc cref="SteelEditorViewModel.IsStandardAnnexFrench"/>
        /// <para>In materials, french SAME</para>
        /// </summary>
        public override bool IsStandardAnnexFrench => _context.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial.StandardAnnex == StandardAnnexEnum.Eurocode;

        /// <summary>
        /// <inheritdoc cref="ViewModels.ViewModel.Shared.ISteelEditorViewModel.Notify"/>
        /// <para>Notify all open windows</para>
        /// </summary>
        public override void Notify()
            => ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.All));
    }
}
