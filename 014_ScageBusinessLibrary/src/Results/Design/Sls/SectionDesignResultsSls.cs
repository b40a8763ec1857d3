/*
 * Groups the SLS flexural results of a section for positive and negative bending and gives the
 * steel to place on each face. AsRight reads AsTop and AsLeft reads AsBottom of the side results,
 * and GetSteel chooses between the two sides by CalculationSide.
 */
using System;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.SimpleBending;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Sls;

/// <summary>
/// SLS design of a section; a side that was not calculated is null. The steel per face follows
/// the calculation side, like the ULS design.
/// </summary>
public class SectionDesignResultsSls : ISectionDesignResultsSls
{
    /// <summary>
    /// Unlike the other constructors, fills both sides with empty results and leaves
    /// CalculationSide at the enum's zero value.
    /// </summary>
    public SectionDesignResultsSls()
    {
        PositiveFlexural = new SectionDesignResultsSlsFlexural();
        NegativeFlexural = new SectionDesignResultsSlsFlexural();
    }

    /// <summary>
    /// Leaves the negative side null.
    /// </summary>
    public SectionDesignResultsSls(EnumCalculationSide calculationSide, ISectionDesignResultsSlsFlexural positiveFlexural)
        : this(calculationSide, positiveFlexural, null)
    {
    }

    public SectionDesignResultsSls(EnumCalculationSide calculationSide, ISectionDesignResultsSlsFlexural positiveFlexural, ISectionDesignResultsSlsFlexural negativeFlexural)
    {
        CalculationSide = calculationSide;
        PositiveFlexural = positiveFlexural;
        NegativeFlexural = negativeFlexural;
    }

    public EnumCalculationSide CalculationSide { get; set; }

    public ISectionDesignResultsSlsFlexural PositiveFlexural { get; set; }

    public ISectionDesignResultsSlsFlexural NegativeFlexural { get; set; }

    public Area AsRight => GetSteel(x => x.AsTop);

    public Area AsLeft => GetSteel(x => x.AsBottom);

    public ISectionDesignResultsSls Copy()
    {
        // Each side is copied through its own Copy; a null side stays null.
        return new SectionDesignResultsSls(CalculationSide, PositiveFlexural?.Copy(), NegativeFlexural?.Copy());
    }

    /// <summary>
    /// Reads one area from each side, a null side counting as zero, then picks per CalculationSide:
    /// the positive or the negative area alone, or for any other side the larger of the two.
    /// Example: AsTop of 12 cm² on the positive side and 8 cm² on the negative side, with a side
    /// other than Positive or Negative, gives 12 cm².
    /// </summary>
    private Area GetSteel(Func<ISectionDesignResultsSlsFlexural, Area> getSection)
    {
        var positive = PositiveFlexural == null ? Area.Zero : getSection(PositiveFlexural);
        var negative = NegativeFlexural == null ? Area.Zero : getSection(NegativeFlexural);
        switch (CalculationSide)
        {
            case EnumCalculationSide.Positive:
                return positive;
            case EnumCalculationSide.Negative:
                return negative;
            default:
                return Area.FromSquareMeters(Math.Max(positive.SquareMeters, negative.SquareMeters));
        }
    }
}
