/*
 * Contract for a card that shows a section's design results as graph-with-table views plus a
 * detailed concrete results view, with undo over the file data. Two commands switch the shown
 * state between SLS and ULS, and two flags control how much detail is shown.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Wall;
using System.Windows;
using System.Windows.Input;
using SydeNo.GraphWithTable.ViewModel;
using SydeNo.ViewModels;
using ViewModels.Shared;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Results;

namespace ViewModels.ViewModel.Shared
{
   public interface IDesignGraphCardViewModel : Cards.ICard, IUndoableDataVm<IScageFile>
   {
      IGraphWithTableViewModel AsideDrawSls { get; }
      IGraphWithTableViewModel AsideDrawUls { get; }
      IGraphWithTableViewModel StrainChart { get; }
      IGraphWithTableViewModel StrainChartUls { get; }
      IGraphWithTableViewModel StrainChartSls { get; }
      IConcreteCalcDetailedResultsViewModel ReinforcedConcreteCalcViewModel { get; }

      bool IsDetailsExpanded { get; set; }

      /// <summary>
      /// Receives the results and both parameter sets in one call; this interface offers no other
      /// member for supplying them.
      /// </summary>
      void Refresh(ISectionResults results, ICalculationParameters calcParameters, ISectionCalculationParameters designParameters);

      public ICommand ChangeSlsUlsToUlsCommand { get; }
      public ICommand ChangeSlsUlsToSlsCommand { get; }
      bool ShowDetails { get; set; }
   }
}
