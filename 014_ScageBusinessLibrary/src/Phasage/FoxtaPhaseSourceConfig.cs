/*
 * Base settings for a Foxta phase source: a source file, a model type, three lists of candidate
 * variants, the variants chosen for the groupie role and for directions X, Y and Z, and two
 * selected load cases. Construction runs ResetConfig, so each list starts with one default variant
 * and each chosen variant starts as a default one. The protected CopyInto copies these selections
 * into another config.
 */
namespace ScageBusinessLibrary.Phasage;

public abstract class FoxtaPhaseSourceConfig : IFoxtaPhaseSourceConfig
{
    public string PhaseSourceFile { get; set; } = "";

    public bool CanChangePhaseSourceModelType { get; set; }
    public EnumFoxtaPhaseSourceModelType FoxtaPhaseSourceModelType { get; set; }
    public System.Collections.Generic.List<IFoxtaVariant> PiecoefVariants { get; set; } = [];
    public System.Collections.Generic.List<IFoxtaVariant> TaspieVariants { get; set; } = [];
    public System.Collections.Generic.List<IFoxtaVariant> GroupieVariants { get; set; } = [];

    public IFoxtaVariant GroupieVariant { get; set; } = new FoxtaVariant();
    public IFoxtaVariant DirectionXPiecoefVariant { get; set; } = new FoxtaVariant();
    /// <summary>
    /// Starts at -1, the same initial value that FoxtaVariant gives its LoadCase.
    /// </summary>
    public int SelectedDirectionXPiecoefLoadCase { get; set; } = -1;
    public IFoxtaVariant DirectionYPiecoefVariant { get; set; } = new FoxtaVariant();
    public int SelectedDirectionYPiecoefLoadCase { get; set; } = -1;
    public IFoxtaVariant DirectionZTaspieVariant { get; set; } = new FoxtaVariant();

    public FoxtaPhaseSourceConfig()
    {
        // ResetConfig is virtual, so an override in a derived type runs here, before that type's
        // own constructor body.
        ResetConfig();
    }

    /// <summary>
    /// Copies the scalar values and deep copies of the four chosen variants, and a null variant
    /// stays null. The three variant lists are not written to the target.
    /// </summary>
    protected void CopyInto(IFoxtaPhaseSourceConfig toCopy)
    {
        toCopy.PhaseSourceFile = PhaseSourceFile;
        toCopy.CanChangePhaseSourceModelType = CanChangePhaseSourceModelType;
        toCopy.FoxtaPhaseSourceModelType = FoxtaPhaseSourceModelType;
        toCopy.GroupieVariant = GroupieVariant?.Copy();
        toCopy.DirectionXPiecoefVariant = DirectionXPiecoefVariant?.Copy();
        toCopy.DirectionYPiecoefVariant = DirectionYPiecoefVariant?.Copy();
        toCopy.DirectionZTaspieVariant = DirectionZTaspieVariant?.Copy();
        toCopy.SelectedDirectionXPiecoefLoadCase = SelectedDirectionXPiecoefLoadCase;
        toCopy.SelectedDirectionYPiecoefLoadCase = SelectedDirectionYPiecoefLoadCase;
    }

    /// <summary>
    /// Leaves each of the three lists with exactly one default variant.
    /// </summary>
    public void ResetLists()
    {
        PiecoefVariants.Clear();
        PiecoefVariants.Add(FoxtaVariant.GetDefaultVariant());
        TaspieVariants.Clear();
        TaspieVariants.Add(FoxtaVariant.GetDefaultVariant());
        GroupieVariants.Clear();
        GroupieVariants.Add(FoxtaVariant.GetDefaultVariant());
    }

    public virtual void ResetConfig()
    {
        // PhaseSourceFile, the model type and the two selected load cases are left as they are.
        ResetLists();
        CanChangePhaseSourceModelType = true;
        GroupieVariant = FoxtaVariant.GetDefaultVariant();
        DirectionXPiecoefVariant = FoxtaVariant.GetDefaultVariant();
        DirectionYPiecoefVariant = FoxtaVariant.GetDefaultVariant();
        DirectionZTaspieVariant = FoxtaVariant.GetDefaultVariant();
    }
}
