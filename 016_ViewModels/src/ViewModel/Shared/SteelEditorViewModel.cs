/*
 * Edits the reinforcing-steel properties of an ISteel supplied by a subclass. Fyk, Es and
 * EpsilonUdEpsilonUk go through an ObservableSteelDesign wrapper, whose validator depends on the
 * standard annex. Class and Branch are written straight to Steel with undo recording. The ultimate
 * strains are shown as per-mille text. SetDatas and Refresh rebind the wrapper to the current
 * Steel and a validator for the current annex.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using Unity;
using UnitsNet;
using ViewModels.ObservableModels;
using Providers.Validation.ModelValidation;
using ViewModels.ViewModel.Cards;

namespace ViewModels.ViewModel.Shared;

public abstract class SteelEditorViewModel : CardViewModel, ISteelEditorViewModel
{
    protected abstract ISteel Steel { get; }
    
    public abstract void Notify(); 
    public abstract bool IsStandardAnnexFrench { get;}

    private static readonly List<EnumSteelClass> SteelClasses = new List<EnumSteelClass>
    {
        EnumSteelClass.A, EnumSteelClass.B, EnumSteelClass.C
    };
    private static readonly List<EnumSteelBranch> SteelBranches = new List<EnumSteelBranch>
    { 
        EnumSteelBranch.Horizontal,
        EnumSteelBranch.Inclined
    };
    /// <summary>
    /// A new collection is built from the static list on each read, so changes to one returned
    /// collection never reach the list or other callers.
    /// </summary>
    public static ObservableCollection<EnumSteelClass> Classes => new ObservableCollection<EnumSteelClass>(SteelClasses);
    public static ObservableCollection<EnumSteelBranch> Branches => new ObservableCollection<EnumSteelBranch>(SteelBranches);
    private IProjectInfos ProjectInfos => _context.ProjectInfos;
    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    [InjectionConstructor]
    public SteelEditorViewModel(IScageFile scageFile) : base(scageFile)
    {
        // Steel and IsStandardAnnexFrench are abstract and read here, inside the base constructor,
        // so subclasses must provide them before their own constructor body runs.
        SteelDesign = new ObservableSteelDesign(Steel, () => Notify(), 
            new ValidatableSteelDesign(Steel, Standard));
    }

    /// <summary>
    /// Evaluated on each read: a French annex selects Eurocode validation and any other selects
    /// Belgian.
    /// </summary>
    private StandardAnnexEnum Standard =>
        IsStandardAnnexFrench ? StandardAnnexEnum.Eurocode : StandardAnnexEnum.Belgian;
    
    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        SteelDesign.SetModel(Steel, new ValidatableSteelDesign(Steel, Standard));
    }
    
    public override void Refresh()
    {
        base.Refresh();
        // The validator is recreated on every refresh so that it uses the annex in effect now, not
        // the one seen when the object was constructed.
        SteelDesign.SetModel(Steel, new ValidatableSteelDesign(Steel, Standard));
        OnPropertyChanged(nameof(Fyk));
        OnPropertyChanged(nameof(Es));
        OnPropertyChanged(nameof(EpsilonUd));
        OnPropertyChanged(nameof(Class));
        OnPropertyChanged(nameof(Branch));
        OnPropertyChanged(nameof(EpsilonUk));
        OnPropertyChanged(nameof(EpsilonUd));
        OnPropertyChanged(nameof(EpsilonUkValue));
        OnPropertyChanged(nameof(EpsilonUdValue));
        OnPropertyChanged(nameof(UnitSystem));
        OnPropertyChanged(nameof(EpsilonUdEpsilonUk));
        OnPropertyChanged(nameof(IsStandardAnnexFrench));
    }

    public EnumSteelClass Class
    {
        get => Steel.Class;
        set
        {
            // StackEnumUndo records the change for undo, and its return value is what is stored.
            Steel.Class = StackEnumUndo(value,Steel.Class, nameof(Class));
            OnPropertyChanged(nameof(Class));
            // The class gives the ultimate strains shown beside it.
            OnPropertyChanged(nameof(EpsilonUkValue));
            OnPropertyChanged(nameof(EpsilonUdValue));
            Notify();
        }
    }

    /// <summary>
    /// Localization key built as "EnumSteelBranch_" followed by the branch name.
    /// </summary>
    public string BranchTranslated => LocalizationProvider.Get("EnumSteelBranch_" + Branch);

    public EnumSteelBranch Branch
    {
        get => Steel.Branch;
        set
        {
            Steel.Branch = StackEnumUndo(value, Steel.Branch, nameof(Branch));
            OnPropertyChanged(nameof(Branch));
            Notify();
        }
    }

    public string EpsilonUkValue => FormatPerMille(Steel.EpsilonUk);
    public string EpsilonUdValue => FormatPerMille(Steel.EpsilonUd);
    /// <summary>
    /// A NaN strain gives an empty value, so these texts then hold only the space and the per-mille
    /// sign.
    /// </summary>
    public string EpsilonUk => EpsilonUkValue + " ‰";
    public string EpsilonUd => EpsilonUdValue + " ‰";

    public IObservableSteelDesign SteelDesign { get; }

    public IObservableProperty<Pressure> Fyk => SteelDesign.Fyk;
    public IObservableProperty<Pressure> Es => SteelDesign.Es;
    public IObservableProperty<double> EpsilonUdEpsilonUk => SteelDesign.EpsilonUdEpsilonUk;

    /// <summary>
    /// Converts a strain ratio to per mille with two decimals in the current culture: 0.025 gives
    /// "25.00", or "25,00" in a culture that uses a decimal comma. NaN gives an empty string.
    /// </summary>
    private static string FormatPerMille(double strain)
    {
        if (!double.IsNaN(strain))
        {
            return (strain * 1000).ToString("F2", CultureInfo.CurrentCulture);
        }
        return string.Empty;
    }
    
    /// <summary>
    /// The wrapper is disposed only if it implements IDisposable.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        (SteelDesign as IDisposable)?.Dispose();
    }
}
