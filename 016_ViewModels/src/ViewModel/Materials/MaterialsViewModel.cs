/*
 * Groups the five material cards under one view model: standard annex, concrete editor, steel
 * editor, partial factors and stress curves. It forwards each lifecycle call to them: data
 * loading, update, refresh, messaging and disposal. It reports their combined validity.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using ScageBusinessLibrary;
using SydeNo.Localisation;
using SydeNo.ViewModels;
using UnitsNet;
using UnitsNet.Units;
using ViewModels.Messages;
using ViewModels.Shared;
using ViewModels.ViewModel.Cards;
using ViewModels.ViewModel.Shared;
using ScageBusinessLibrary.Wall;
using Unity;

namespace ViewModels.ViewModel.Materials
{
    public class MaterialsViewModel : UndoableDataVm<IScageFile>, IMaterialsViewModel

    {
        #region Propriétés IMaterialsViewModel

        public IPartialFactorMaterialsViewModel PartialFactors { get; }

        public IConcreteEditorMaterialsViewModel ConcreteEditor { get; }

        public ISteelEditorMaterialsViewModel SteelEditor { get; }

        public IStandardAnnexMaterialsViewModel StandardAnnex { get; }
        /// <summary>
        /// This holds the same five cards and serves only for the messaging and disposal loops.
        /// Update, Refresh and SetDatas call each card by name instead.
        /// </summary>
        private readonly ObservableCollection<ICard> _viewModels;

        public IStressesCurvesViewModel StressesCharts { get; }

        /// <summary>
        /// This is true only when the concrete design and the steel design are valid and every
        /// partial factor row has a valid GammaC and GammaS. An empty partial factor list passes
        /// its part of the check.
        /// </summary>
        public bool IsValid => ConcreteEditor.ConcreteDesign.IsValid && ! PartialFactors.PartialFactors.Any(n => !n.GammaC.IsValid || !n.GammaS.IsValid) && SteelEditor.SteelDesign.IsValid;
        #endregion

        #region Constructeurs

        [InjectionConstructor]
        public MaterialsViewModel(IConcreteEditorMaterialsViewModel concreteEditorViewModel,
            ISteelEditorMaterialsViewModel steelEditorViewModel, 
            IPartialFactorMaterialsViewModel partialFactorViewModel, 
            IStressesCurvesViewModel stressesCurvesViewModel, 
            IStandardAnnexMaterialsViewModel standardAnnex,
            IScageFile scageFile) :base(scageFile)
        {
            ConcreteEditor = concreteEditorViewModel;
            SteelEditor = steelEditorViewModel;
            PartialFactors = partialFactorViewModel;
            StressesCharts = stressesCurvesViewModel;
            StandardAnnex = standardAnnex;
            // The order here sets the order in which the cards connect, disconnect and are
            // disposed.
            _viewModels = new ObservableCollection<ICard> { StandardAnnex, ConcreteEditor, SteelEditor, PartialFactors, StressesCharts };
        }

        #endregion

        public override void SetDatas(IScageFile scageFile)
        {
            // The wall material is read once from the current case, because the stress curves take
            // it as a separate argument.
            var material = scageFile.ProjectCaseManager.CurrentCase.ScageProject.WallMaterial;

            ConcreteEditor.SetDatas(scageFile);
            SteelEditor.SetDatas(scageFile);
            PartialFactors.SetDatas(scageFile);
            StandardAnnex.SetDatas(scageFile);
            // Only the stress curves get an immediate Update after receiving new data, so the
            // charts are redrawn for the new material. The other cards are not updated here.
            StressesCharts.SetDatas(material, scageFile);
            StressesCharts.Update();
        }

        public override void Update()
        {
            // The base update runs first, then each card in a fixed order.
            base.Update();
            SteelEditor.Update();
            ConcreteEditor.Update();
            StressesCharts.Update();
            PartialFactors.Update();
            StandardAnnex.Update();
        }

        public override void Refresh()
        {
            base.Refresh();
            SteelEditor.Refresh();
            ConcreteEditor.Refresh();
            StressesCharts.Refresh();
            PartialFactors.Refresh();
            StandardAnnex.Refresh();
        }

        public override void ConnectMessaging()
        {
            base.ConnectMessaging();
            foreach (var viewModel in _viewModels)
                viewModel.ConnectMessaging();
        }

        public override void DisconnectMessaging()
        {
            base.DisconnectMessaging();
            foreach (var viewModel in _viewModels)
                viewModel.DisconnectMessaging();
        }
        #region IDisposable

        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            // Each card is disposed after the base cleanup, through the same collection used for
            // messaging.
            foreach (var viewModel in _viewModels)
                viewModel.Dispose();
        }
        #endregion
    }
}
