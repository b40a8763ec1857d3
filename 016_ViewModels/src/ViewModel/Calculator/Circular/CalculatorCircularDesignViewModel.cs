/*
 * Keeps an ordered list of circular design line view models in step with the calculator's
 * CircularDesignParameters list, so that position i in one list matches position i in the other.
 * SetDatas rebuilds the view-model list from the model, while AddLine, DuplicateLine and
 * RemoveLine change both lists at the same position. Edits are announced by sending a
 * DataChangedCalculatorMessage through the messenger. Each line view model gets a 1-based number
 * and a messaging connection, and is disposed when it is removed or when this view model is
 * disposed.
 */
using CommonServiceLocator;

using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;

using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;

using Unity;

using System.ComponentModel;
using System;
using System.Windows.Input;

using SydeNo.ViewModels;

using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator.Circular;

public class CalculatorCircularDesignViewModel : DesignViewModel<ICircularDesignParameters, ICircularLineDesignViewModel>, ICalculatorCircularDesignViewModel
{
    [InjectionConstructor]
    public CalculatorCircularDesignViewModel(IScageFile scageFile)
        : base(scageFile)
    {
        // The displayed lines are ordered by each line's Number property rather than by their
        // position in DesignLines.
        DesignLinesViewSource.SortDescriptions.Clear();
        DesignLinesViewSource.SortDescriptions.Add(new SortDescription("Number", ListSortDirection.Ascending));
    }


    #region Commands

    private ICommand? _duplicateLineCommand;
    public ICommand DuplicateLineCommand
    {
        get
        {
            // The command is created on first access and the same instance is returned afterwards.
            _duplicateLineCommand ??= new RelayCommand<ICircularLineDesignViewModel>(DuplicateLine);
            return _duplicateLineCommand;
        }
    }

    #endregion


    protected override IReinforcedConcreteCalculator Calculator => _context.ReinforcedConcreteCalculator;


    public override void Notify()
    {
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());
    }

    public override void SetDatas(IScageFile scageFile, bool addNewLine)
    {
        SetDatas(scageFile);

        // The view-model list is rebuilt from the calculator's parameters, which stay the single
        // source of lines.
        DesignLines.Clear();

        // With no saved lines, one blank line is added and selected only when addNewLine is true;
        // otherwise the list stays empty.
        if (Calculator.CircularDesignParameters.Count == 0)
        {
            if (addNewLine)
            {
                AddLine();
                SelectedLineDesignViewModel = DesignLines[0];
            }
        }
        else
        {
            foreach (ICircularDesignParameters params2ndc in Calculator.CircularDesignParameters)
            {
                AddDesignLine(params2ndc);
            }

            SelectedLineDesignViewModel = DesignLines[0];
        }
    }


    protected void DuplicateLine(ICircularLineDesignViewModel? line)
    {
        // Calculer Index du nouvel objet commande
        var index = DesignLines.IndexOf(line);
        // A line that is not in the list, null included, gives -1, and the method returns without
        // changing either list.
        if (index == -1)
        {
            return;
        }

        // Insérer les paramètres dans Calculateur.Paramètres
        var newLineDesign = line.DesignParameters.Copy();

        // Duplicating the first line (index 0) numbers the copy 2 and inserts it at position 1 in
        // both lists.
        var vm = CreateLineDesign(newLineDesign, index + 2);
        vm.ConnectMessaging();

        DesignLines.Insert(index + 1, vm);

        // Ajouter dans le modèle (S_Pre2dC)
        Calculator.CircularDesignParameters.Insert(index + 1, newLineDesign);

        SelectedLineDesignViewModel = vm;

        OnPropertyChanged(nameof(DesignLines));
        OnPropertyChanged(nameof(SelectedLineDesignViewModel));

        Update();

        Notify();
    }

    protected override void RemoveLine(ICircularLineDesignViewModel? line)
    {
        // Calculer Index du  de l'objet commande à supprimer
        var index = DesignLines.IndexOf(line);
        if (index == -1)
        {
            return;
        }

        // Supprimer l'objet commande
        DesignLines.Remove(line);
        // The model entry is removed by the index found before the view model was taken out, which
        // keeps both lists aligned.
        line.Dispose();

        Calculator.CircularDesignParameters.RemoveAt(index);

        OnPropertyChanged(nameof(DesignLines));

        Notify();
    }

    protected override void AddLine()
    {
        var designParams = ServiceLocator.Current.GetInstance<ICircularDesignParameters>();

        // The line is numbered Count + 1 and appended before its parameters are appended to the
        // model, so both lists grow at the same position.
        var lineDesign = AddDesignLine(designParams);
        Calculator.CircularDesignParameters.Add(designParams);

        SelectedLineDesignViewModel = lineDesign;

        Update();
    }


    private ICircularLineDesignViewModel AddDesignLine(ICircularDesignParameters fromParams)
    {
        var vm = CreateLineDesign(fromParams, DesignLines.Count + 1);
        vm.ConnectMessaging();

        DesignLines.Add(vm);

        return vm;
    }

    protected ICircularLineDesignViewModel CreateLineDesign(ICircularDesignParameters fromParams, int index)
    {
        // Edits inside a line send the same message as Notify, and the line shares this view
        // model's UndoRootValue.
        return new CircularLineDesignViewModel(index, _context, fromParams, () =>
        {
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());
        })
        {
            UndoRootValue = UndoRootValue
        };
    }

    #region IDisposable Members

    public override void Refresh()
    {
        base.Refresh();
        // The selected line is refreshed as well, and the property change makes bindings read it
        // again.
        SelectedLineDesignViewModel?.Refresh();
        OnPropertyChanged(nameof(SelectedLineDesignViewModel));
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();

        // Each line view model is disposed only after the base class has finished its own
        // disposal.
        foreach (var line in DesignLines)
        {
            line.Dispose();
        }
    }

    #endregion
}
