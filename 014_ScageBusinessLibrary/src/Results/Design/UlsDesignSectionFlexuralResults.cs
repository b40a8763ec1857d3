/*
 * Holds the results of one ULS flexural design of a section and decides which of them are shown.
 * Each Show flag is computed from CompoundBendingStatus alone, so changing the status changes
 * visibility while the stored values stay as they are. Most flags list the statuses that show a
 * value, so any status not listed hides it. ShowSigmaS1 and ShowSigmaS2 instead exclude None and
 * ReverseBending, so every other status shows them. Copy transfers every settable property, and
 * the flags follow from the copied status.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Wall;
using System;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design;
[Serializable]
public class UlsDesignSectionFlexuralResults : ISectionDesignResultsUlsFlexural
{
    public ILoadsSection LoadsSection { get; set; }

    public EnumCompoundBendingStatus CompoundBendingStatus { get; set; }

    public double AlphaAB { get; set; }

    /// <summary>
    /// True only for PartiallyCompressedOnTop; every other status, FullyCompressedOnTop included,
    /// gives false.
    /// </summary>
    public bool ShowAlphaAB
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop;
        }
    }

    public double AlphaLu { get; set; }

    public double AlphaU { get; set; }

    public Length AlphaUd { get; set; }
    /// <summary>
    /// Same single-status rule as ShowAlphaAB.
    /// </summary>
    public bool ShowAlphaU
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop;
        }
    }

    public double AlphaUls { get; set; }

    public double AlphaR { get; set; }

    /// <summary>
    /// Same single-status rule as ShowAlphaAB.
    /// </summary>
    public bool ShowAlphaR
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop;
        }
    }

    public Area As1Uls { get; set; }

    public bool As2Needed { get; set; }

    public Area As2Uls { get; set; }

    public Area AsBottom { get; set; }

    public Area AsTop { get; set; }

    public bool CalculationValide { get; set; }

    public Length CompressedConcreteHeightReal { get; set; }

    public Length CompressedConcreteHeightRectangular { get; set; }

    public double EpsilonConcreteMax { get; set; }

    public double EpsilonConcreteMin { get; set; }

    /// <summary>
    /// True for PartiallyCompressedOnTop, FullyCompressedOnTop and SimpleCompressed. Any other
    /// status, such as FullyOnTension, ReverseBending or None, gives false.
    /// </summary>
    public bool ShowEpsilonC
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.FullyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.SimpleCompressed;
        }
    }

    public double EpsilonS1 { get; set; }

    /// <summary>
    /// Takes the three ShowEpsilonC statuses and adds FullyOnTension, so it stays true in the one
    /// listed case where ShowEpsilonC is false.
    /// </summary>
    public bool ShowEpsilonS1
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.FullyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.SimpleCompressed ||
                CompoundBendingStatus == EnumCompoundBendingStatus.FullyOnTension;
        }
    }

    public double EpsilonS2 { get; set; }

    /// <summary>
    /// Same four statuses as ShowEpsilonS1.
    /// </summary>
    public bool ShowEpsilonS2
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.FullyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.SimpleCompressed ||
                CompoundBendingStatus == EnumCompoundBendingStatus.FullyOnTension;
        }
    }

    public double EpsilonTop { get; set; }

    public double EpsilonBottom { get; set; }

    public double MuAB { get; set; }

    /// <summary>
    /// Same single-status rule as ShowAlphaAB.
    /// </summary>
    public bool ShowMuAB
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop;
        }
    }

    public Torque Mab { get; set; }

    public double MuCu { get; set; }

    public double MuCuFirstValue { get; set; }

    /// <summary>
    /// Same three statuses as ShowEpsilonC.
    /// </summary>
    public bool ShowMuCu
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.FullyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.SimpleCompressed;
        }
    }

    public Torque MR { get; set; }

    public double MuLs { get; set; }

    public double MuR { get; set; }

    /// <summary>
    /// Same three statuses as ShowEpsilonC.
    /// </summary>
    public bool ShowMuR
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.FullyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.SimpleCompressed;
        }
    }

    public EnumPivot Pivot { get; set; }

    /// <summary>
    /// True for PartiallyCompressedOnTop and FullyCompressedOnTop only; unlike ShowEpsilonC, it is
    /// false for SimpleCompressed.
    /// </summary>
    public bool ShowPivot
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop ||
                CompoundBendingStatus == EnumCompoundBendingStatus.FullyCompressedOnTop;
        }
    }

    public Pressure SigmaAs1 { get; set; }

    public Pressure SigmaAs1e { get; set; }

    /// <summary>
    /// Defined by exclusion: false only for None and ReverseBending. SimpleCompressed,
    /// FullyOnTension and any status without its own rule all give true. A value added to the enum
    /// is therefore shown here without any change to this code.
    /// </summary>
    public bool ShowSigmaS1
    {
        get
        {
            return CompoundBendingStatus != EnumCompoundBendingStatus.None && CompoundBendingStatus != EnumCompoundBendingStatus.ReverseBending;
        }
    }

    public Pressure SigmaAs2 { get; set; }

    public Pressure SigmaAs2u { get; set; }

    /// <summary>
    /// Same exclusion rule as ShowSigmaS1.
    /// </summary>
    public bool ShowSigmaS2
    {
        get
        {
            return CompoundBendingStatus != EnumCompoundBendingStatus.None && CompoundBendingStatus != EnumCompoundBendingStatus.ReverseBending;
        }
    }

    public Length Zc { get; set; }

    /// <summary>
    /// Same single-status rule as ShowAlphaAB.
    /// </summary>
    public bool ShowZc
    {
        get
        {
            return CompoundBendingStatus == EnumCompoundBendingStatus.PartiallyCompressedOnTop;
        }
    }
    /// <summary>
    /// Numbers, flags, enums and quantities are value types and are duplicated. LoadsSection is an
    /// interface reference and is assigned as it is, so the copy and the original share one loads
    /// object.
    /// </summary>
    public ISectionDesignResultsUlsFlexural Copy()
    {
        return new UlsDesignSectionFlexuralResults
        {
            CompoundBendingStatus = CompoundBendingStatus,
            LoadsSection = LoadsSection,
            AlphaAB = AlphaAB,
            AlphaR = AlphaR,
            AlphaLu = AlphaLu,
            AlphaU = AlphaU,
            AlphaUd = AlphaUd,
            AlphaUls = AlphaUls,
            As1Uls = As1Uls,
            As2Needed = As2Needed,
            As2Uls = As2Uls,
            AsBottom = AsBottom,
            AsTop = AsTop,
            CalculationValide = CalculationValide,
            CompressedConcreteHeightReal = CompressedConcreteHeightReal,
            CompressedConcreteHeightRectangular = CompressedConcreteHeightRectangular,
            EpsilonBottom = EpsilonBottom,
            EpsilonConcreteMax = EpsilonConcreteMax,
            EpsilonS1 = EpsilonS1,
            EpsilonS2 = EpsilonS2,
            EpsilonTop = EpsilonTop,
            Mab = Mab,
            MR = MR,
            MuAB = MuAB,
            MuCu = MuCu,
            MuCuFirstValue = MuCuFirstValue,
            MuLs = MuLs,
            MuR = MuR,
            Pivot = Pivot,
            SigmaAs1 = SigmaAs1,
            SigmaAs1e = SigmaAs1e,
            SigmaAs2 = SigmaAs2,
            SigmaAs2u = SigmaAs2u,
            Zc = Zc,
            EpsilonConcreteMin = EpsilonConcreteMin
        };
    }
}
