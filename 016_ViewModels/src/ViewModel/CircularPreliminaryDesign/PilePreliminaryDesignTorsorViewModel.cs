/*
 * Wraps one pile torsor, a load line with pile name, combination, situation, and N, Mx, My, Vx and
 * Vy, for display and editing in the torsor table. The name, combination and situation setters
 * record an undo step, write the result into the torsor and raise notifications. Each of them then
 * sends a DataChangedMessage. The five numeric values are exposed through an observable wrapper,
 * which calls the same message method when one of them changes.
 */
using System;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using UnitsNet;
using UnitsNet.Units;
using ViewModels.ObservableModels.CircularPreliminaryDesign;
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.Localisation;
using SydeNo.ViewModels;
using ViewModels.ObservableModels;
using ViewModels.Messages;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;

// pour désactiver et réactiver le warning en linux
#nullable disable

namespace ViewModels.ViewModel.CircularPreliminaryDesign;

public class PilePreliminaryDesignTorsorViewModel : UndoableDataVm<IScageFile>, IPilePreliminaryDesignTorsorViewModel
{
    public IObservableCircularTorsorPreliminaryDesign _observableTorsor;


    public PilePreliminaryDesignTorsorViewModel(IScageFile context, ICircularTorsorPreliminaryDesign torsor)
        : base(context)
    {
        this.Torsor = torsor;

        // The observable wrapper edits the same torsor instance, and its change callback goes
        // through RefreshValues. Numeric edits therefore broadcast exactly like the setters below.
        _observableTorsor = new ObservableCircularTorsorPreliminaryDesign(torsor, () =>
            {
                RefreshValues();
            },
            new ValidatableCircularTorsorPreliminaryDesign(torsor));
    }

    /// <summary>
    /// Builds the localisation key from the enum member name, for example "EnumSlsUls_Uls".
    /// </summary>
    public string SelectedCombinationName => LocalizationProvider.Get($"EnumSlsUls_{SelectedCombination}");

    public EnumSlsUls SelectedCombination { get => Torsor.Combination; set
        {
            // StackEnumUndo is given the new and old values, and the value it returns is what gets
            // stored on the torsor.
            Torsor.Combination = StackEnumUndo(value, Torsor.Combination, nameof(SelectedCombination));
            OnPropertyChanged(nameof(SelectedCombination));
            // ShowSlsSituation depends on the combination, so it is raised here as well.
            OnPropertyChanged(nameof(ShowSlsSituation));
            RefreshValues();
        }
    }

    public bool ShowSlsSituation => Torsor.Combination == EnumSlsUls.Sls;

    public string SelectedSlsSituationName => LocalizationProvider.Get($"EnumSlsSituation_{SelectedSlsSituation}");

    public EnumSlsSituation SelectedSlsSituation { get => Torsor.SlsSituation; set
        {
            Torsor.SlsSituation = StackEnumUndo(value, Torsor.SlsSituation, nameof(SelectedSlsSituation));
            OnPropertyChanged(nameof(SelectedSlsSituation));
            RefreshValues();
        }
    }
    public string SelectedUlsSituationName => LocalizationProvider.Get($"EnumUlsSituation_{SelectedUlsSituation}");

    public EnumUlsSituation SelectedUlsSituation { get => Torsor.UlsSituation; set
        {
            Torsor.UlsSituation = StackEnumUndo(value, Torsor.UlsSituation, nameof(SelectedUlsSituation));
            OnPropertyChanged(nameof(SelectedUlsSituation));
            RefreshValues();
        }
    }

    public ICircularTorsorPreliminaryDesign Torsor { get; }

    public IObservableProperty<Force> N => _observableTorsor.N;
    public IObservableProperty<Torque> Mx => _observableTorsor.Mx;
    public IObservableProperty<Torque> My => _observableTorsor.My;
    public IObservableProperty<Force> Vx => _observableTorsor.Vx;
    public IObservableProperty<Force> Vy => _observableTorsor.Vy;

    public string PileName { get => Torsor.PileName;
        set
        {
            Torsor.PileName = StackUndoString(value, Torsor.PileName, nameof(PileName));
            OnPropertyChanged(nameof(PileName));
            RefreshValues();
        }
    }

    /// <summary>
    /// This is virtual, so a derived row can change what an edit broadcasts. Every setter and the
    /// observable wrapper's callback go through it.
    /// </summary>
    protected virtual void RefreshValues()
    {
        ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedMessage(DataChangedType.PilePreliminaryDesign));
    }

    public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

    /// <summary>
    /// Raises every bound property so the row picks up model changes made elsewhere, for example
    /// after an undo.
    /// </summary>
    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(SelectedCombination));
        OnPropertyChanged(nameof(SelectedSlsSituation));
        OnPropertyChanged(nameof(SelectedUlsSituation));
        OnPropertyChanged(nameof(ShowSlsSituation));
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(N));
        OnPropertyChanged(nameof(Mx));
        OnPropertyChanged(nameof(My));
        OnPropertyChanged(nameof(Vx));
        OnPropertyChanged(nameof(Vy));
        OnPropertyChanged(nameof(PileName));
    }

    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        (_observableTorsor as IDisposable)?.Dispose();
    }
}
