/*
 * Manages the design lines of rectangular sections. Each line view model wraps one
 * ISectionCalculationParameters held in Calculator.DesignParameters, and the two lists are kept
 * index-aligned. SetDatas rebuilds the lines from the stored parameters, AddLine appends to both
 * lists, and RemoveLine removes at the same index from both.
 */
using CommonServiceLocator;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using SydeNo.ModelUtils;
using Unity;
using UnitsNet;
using UnitsNet.Units;
using ViewModels.ObservableModels;
using ViewModels.ViewModel.Data;
using ISectionCalculationParameters = ScageBusinessLibrary.Wall.ISectionCalculationParameters;

namespace ViewModels.ViewModel.Shared.Rectangular;

public abstract class RectangularDesignViewModel : DesignViewModel<ISectionCalculationParameters, IRectangularLineDesignViewModel>, IRectangularDesignViewModel
{
    public bool  IsReadOnly { get; set; }
    /// <summary>
    /// Also decides, in AddLine, whether new lines request a crack-opening check.
    /// </summary>
    public bool IsNotReadOnly => !IsReadOnly;

    [InjectionConstructor]
    public RectangularDesignViewModel(IScageFile scageFile) : base(scageFile)
    {
    }

    /// <summary>
    /// With no stored parameters, a line is created only when addNewLine is true; otherwise the
    /// list stays empty and the selection is left unchanged. With stored parameters, the first line
    /// is selected.
    /// </summary>
    public override void SetDatas(IScageFile scageFile, bool addNewLine)
    {
        SetDatas(scageFile);
        DesignLines.Clear();
        if (Calculator.DesignParameters.Count == 0)
        {
            if (addNewLine)
            {
                AddLine();
                // DesignLines was cleared above, so the line just added is at index 0.
                SelectedLineDesignViewModel=DesignLines[0];
            }
        }
        else
        {
            foreach (var designResult in Calculator.DesignParameters)
            {
                AddDesignLine(designResult);
            }

            SelectedLineDesignViewModel = DesignLines[0];
        }
    }

    protected override void RemoveLine(IRectangularLineDesignViewModel line)
    {
        // The index is taken before removal so the matching entry in Calculator.DesignParameters
        // can be removed at the same position. A line that is not in the list is ignored.
        var index = DesignLines.IndexOf(line);
        if (index == -1)
        {
            return;
        }
        DesignLines.Remove(line);
        line.Dispose();
        Calculator.DesignParameters.RemoveAt(index);
        OnPropertyChanged(nameof(DesignLines));
        Notify();
    }

    protected override void AddLine()
    {
        // A fresh parameter object is resolved from the service locator; crack opening is
        // requested only when the view is editable.
        var designParameter = ServiceLocator.Current.GetInstance<ISectionCalculationParameters>();
        designParameter.CrackOpeningInputParameters.CrackOpeningRequested = IsNotReadOnly;
        // Appending to both lists keeps them index-aligned for RemoveLine.
        AddDesignLine(designParameter);
        Calculator.DesignParameters.Add(designParameter);
        Update();
    }
    
    

    private void AddDesignLine(ISectionCalculationParameters fromParams)
    {
        var designLine = CreateLineDesign(fromParams);
        // Messaging is connected before the line is added to DesignLines.
        designLine.ConnectMessaging();
        DesignLines.Add(designLine);
    }

    protected abstract IRectangularLineDesignViewModel CreateLineDesign(ISectionCalculationParameters fromParams);
    
    
}
