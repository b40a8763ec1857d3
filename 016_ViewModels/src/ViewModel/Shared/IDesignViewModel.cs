/*
 * Contract for a card that lists design lines. It is generic over the parameter type and a line
 * view model, and the where clause ties that line view model to the same parameter type. The unit
 * strings label the displayed values.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using System.Collections.ObjectModel;
using System.Windows.Data;
using ViewModels.Shared;
using ViewModels.ViewModel.Data;

namespace ViewModels.ViewModel.Shared
{
   public interface IDesignViewModel<TDesignParameters, TLineDesignViewModel> : Cards.ICard
      where TDesignParameters : IDesignParameters where TLineDesignViewModel : ILineDesignViewModel<TDesignParameters>
   {
      /// <summary>
      /// Loads the lines from the given file; the flag also asks for a new line.
      /// </summary>
      void SetDatas(IScageFile scageFile, bool addNewLine);
      string Title { get; set; }
      TLineDesignViewModel SelectedLineDesignViewModel { get; set; }
      ObservableCollection<TLineDesignViewModel> DesignLines { get; }
      CollectionViewSource DesignLinesViewSource { get; set; }
      public string ForceUnit { get; }
      public string TorqueUnit { get; }
      public string LengthUnit { get; }
      public string AreaUnit { get; }
      public string PressureUnit { get; }
   }
}
