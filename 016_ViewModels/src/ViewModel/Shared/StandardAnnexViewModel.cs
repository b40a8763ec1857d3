/*
 * Lets the user choose the standard annex, Eurocode or Belgian, of a wall material supplied by a
 * subclass. Setting the annex records an undo step, applies the annex to the material with
 * ChangeNationalAnnex, raises the change and calls the subclass's Notify.
 */
using System.Collections.ObjectModel;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using SydeNo.Localisation;
using SydeNo.ModelUtils;
using ViewModels.ViewModel.Cards;

namespace ViewModels.ViewModel.Shared;

public abstract class StandardAnnexViewModel : CardViewModel, IStandardAnnexViewModel
{
    public ObservableCollection<StandardAnnexEnum> StandardAnnexes { get; } =
        new ObservableCollection<StandardAnnexEnum>
        {
            StandardAnnexEnum.Eurocode, StandardAnnexEnum.Belgian
        };
    public StandardAnnexViewModel(IScageFile scageFile) : base(scageFile)
    {
    }
    
    public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

    /// <summary>
    /// Localization key built as "StandardAnnexEnum_" followed by the enum value's name.
    /// </summary>
    public string SelectedStandardAnnexName => LocalizationProvider.Get("StandardAnnexEnum_"+SelectedStandardAnnex);

    public StandardAnnexEnum SelectedStandardAnnex
    {
        get => WallMaterial.StandardAnnex;
        set
        {
            // StackUndo records the old and new values for undo, and its return value is what is
            // stored.
            WallMaterial.StandardAnnex = StackUndo(value, SelectedStandardAnnex, nameof(SelectedStandardAnnex));
            WallMaterial.ChangeNationalAnnex(value);
            OnPropertyChanged(nameof(SelectedStandardAnnex));
            Notify();
        }
    }

    protected abstract IWallMaterial WallMaterial { get; }


    protected abstract void Notify();

    /// <summary>
    /// Raises only SelectedStandardAnnex.
    /// </summary>
    public override void Refresh()
    {
        OnPropertyChanged(nameof(SelectedStandardAnnex));
    }
}
