/*
 * Contract for a card that edits section geometry, exposing a rectangular and a circular
 * observable geometry side by side plus a thickness text.
 */
using ScageBusinessLibrary;
using ViewModels.ObservableModels;
using ViewModels.Shared;
using ViewModels.ViewModel.SteelSections;

namespace ViewModels.ViewModel.Shared
{
   public interface IGeometryEditorViewModel : IDataViewModelBased, Cards.ICard
   {
      IObservableRectangularSectionGeometry RectangularGeometry { get; }
      IObservableCircularSectionGeometry CircularGeometry { get; }
      string ThicknessText { get; }
   }
}
