/*
 * Exposes the wall material of the current project case to the shared concrete editor. Notify
 * broadcasts a DataChangedMessage of type All through the shared messenger.
 */
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Shared;
using SydeNo.Localisation;
using SydeNo.ObservableObjects;
using SydeNo.Validation;
using ScageBusinessLibrary.Wall;
using SydeNo.Validation.Rules;
using UnitsNet;
using UnitsNet.Units;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Materials
{
    public class ConcreteEditorMaterialsViewModel : ConcreteEditorViewModel, IConcreteEditorMaterialsViewModel
    {
        [Unity.InjectionConstructor]
        public ConcreteEditorMaterialsViewModel(IScageFile scageFile) : base(scageFile)
        {

        }

        #region Propriétés

        /// <summary>
        /// The source is looked up again from the current case on each read, so it follows any case
        /// switch.
        /// </summary>
        protected override IWallMaterial Source => _context.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial;

        /// <summary>
        /// This is true only when the current case's wall material has the Eurocode standard annex,
        /// and it reads the same material as Source.
        /// </summary>
        public override bool IsStandardAnnexFrench => _context.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial.StandardAnnex == StandardAnnexEnum.Eurocode;

        #endregion

        #region Notification
        protected override void Notify()
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.All));
        }
        #endregion
    }
}
