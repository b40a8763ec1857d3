/*
 * Represents one calculation phase: its load sections for rectangular, circular and sheet-pile
 * walls, its results, the envelope it belongs to and its bending mode. GetComputedName builds the
 * display label. FillAvailableBendingModes sets the allowed modes for the wall shape and, if the
 * current mode is not among them, picks a default; for circular walls the default depends on which
 * moment axes the loads carry.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System.Collections.Generic;
using DalveNo.DiagramManager;
using UnitsNet;

namespace ScageBusinessLibrary.Phasage;

public class Phase : IPhase, IDiagram<ILoadsSection>
{
    public string Name { get; set; } = string.Empty;

    public int CombinaisonNumber { get; set; } = -1;

    public string PhaseSourceId { get; set; } = string.Empty;

    public List<EnumBendingMode> AvailableBendingModes { get; private set; } = [];

    public EnumSide FrontSide { get; set; } = EnumSide.Right;

    public Phase()
    {
        // All three section lists start empty rather than null.
        LoadsSection = [];
        CircularLoadsSection = [];
        SheetPileLoadsSection = [];
    }


    public int Number { get; set; }

    public EnumBendingMode BendingMode { get; set; }

    /// <summary>
    /// Current phase limit sate
    /// </summary>
    public EnumLimitState LimitState { get; set; }

    /// <summary>
    /// Prevent from change limit state will controling axial force
    /// </summary>
    public bool IsLimitStateLocked { get; set; }

    /// <summary>
    /// Is current phase an uls miss phase?
    /// </summary>
    public bool IsUlsMiss { get; set; }

    public EnumUlsSituation InitialUlsSituation { get; set; }

    public IEnvelope RefEnvelope { get; set; }

    public List<ILoadsSection> LoadsSection { get; set; }
    
    public List<ICircularLoadsSection> CircularLoadsSection { get; set; }
    
    public List<ISheetPileLoadsSection> SheetPileLoadsSection { get; set; }

    public string Color { get; set; }

    public IPhaseResult PhaseResult { get; set; }
    
    public ICircularPhaseResult CircularPhaseResult { get; set; }
    
    public SteelSheetPileResult SteelSheetPileResult { get; set; }

    /// <summary>
    /// Hands the rectangular load sections to the diagram as the live list.
    /// </summary>
    public List<ILoadsSection> GetValues()
    {
        return LoadsSection;
    }

    public string GetComputedName()
    {
        var miss = IsUlsMiss ? "MISS" : "";

        var name = string.IsNullOrWhiteSpace(Name) ? "" : $" - {Name}";

        // With PhaseSourceId "S1", Number 3, CombinaisonNumber 2, Name "Dig" and IsUlsMiss set,
        // this gives "S1 - P3 C2 - Dig MISS". Without the miss flag the label ends in a space, and
        // a CombinaisonNumber of -1 drops the " C2" part.
        return $"{PhaseSourceId} - P{Number}{(CombinaisonNumber != -1 ? $" C{CombinaisonNumber}" : "")}{name} {miss}";
    }

    public void FillAvailableBendingModes(bool isCircular)
    {
        AvailableBendingModes.Clear();
        if (isCircular)
        {
            AvailableBendingModes.Add(EnumBendingMode.SimpleFlexionX);
            AvailableBendingModes.Add(EnumBendingMode.SimpleFlexionY);
            AvailableBendingModes.Add(EnumBendingMode.CompoundFlexionX);
            AvailableBendingModes.Add(EnumBendingMode.CompoundFlexionY);
            AvailableBendingModes.Add(EnumBendingMode.BiaxialFlexion);
            AvailableBendingModes.Add(EnumBendingMode.CombinedBiaxialFlexion);
        }
        else
        {
            AvailableBendingModes.Add(EnumBendingMode.Simple);
            AvailableBendingModes.Add(EnumBendingMode.Compound);
        }

        // The current mode is kept while it is still allowed; only a mode missing from the new
        // list is replaced.
        if (!AvailableBendingModes.Contains(BendingMode) && AvailableBendingModes.Count > 0)
        {
            BendingMode = isCircular ? GetDefaultCircularBendingMode() : AvailableBendingModes[0];
        }
    }

    /// <summary>
    /// Needs AvailableBendingModes already filled, since the last step indexes it. Moments only
    /// about Y give SimpleFlexionY and moments only about X give SimpleFlexionX. Both or neither
    /// fall back to the first circular mode, SimpleFlexionX.
    /// </summary>
    private EnumBendingMode GetDefaultCircularBendingMode()
    {
        var hasFlexionX = false;
        var hasFlexionY = false;

        foreach (var section in CircularLoadsSection)
        {
            if (HasMoment(section.UlsTorsor.MxPos) || HasMoment(section.UlsTorsor.MxNeg) || HasMoment(section.SlsTorsor.MxPos) || HasMoment(section.SlsTorsor.MxNeg))
            {
                hasFlexionX = true;
            }

            if (HasMoment(section.UlsTorsor.MyPos) || HasMoment(section.UlsTorsor.MyNeg) || HasMoment(section.SlsTorsor.MyPos) || HasMoment(section.SlsTorsor.MyNeg))
            {
                hasFlexionY = true;
            }
        }

        if (hasFlexionY && !hasFlexionX)
        {
            return EnumBendingMode.SimpleFlexionY;
        }

        if (hasFlexionX && !hasFlexionY)
        {
            return EnumBendingMode.SimpleFlexionX;
        }

        return AvailableBendingModes[0];
    }

    private static bool HasMoment(Torque moment)
    {
        // NaN and zero both count as no moment, in whatever unit the torque holds.
        return !double.IsNaN(moment.Value) && moment.Value != 0;
    }
}
