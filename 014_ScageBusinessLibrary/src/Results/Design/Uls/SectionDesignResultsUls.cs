/*
 * Holds ULS design results for one section: flexural results for positive and negative bending,
 * plus shear results. From the flexural results it derives the steel area for each face.
 * CalculationSide chooses which flexural result supplies those areas. Any value other than
 * Positive or Negative takes the larger of the two. The parameterless constructor creates empty
 * results for all three parts. The other constructor sets only the two flexural results. Copy
 * duplicates each part through its own Copy, so all three must be non-null.
 */
using System;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Uls.Shear;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Uls;

public class SectionDesignResultsUls : ISectionDesignResultsUls
{
    public SectionDesignResultsUls()
    {
        PositiveFlexural = new UlsDesignSectionFlexuralResults();
        NegativeFlexural = new UlsDesignSectionFlexuralResults();
        Shear = new SectionDesignResultsUlsShear();
    }

    public SectionDesignResultsUls(EnumCalculationSide calculationSide, ISectionDesignResultsUlsFlexural ulsRectangularSimpleBendingPositive, ISectionDesignResultsUlsFlexural ulsRectangularSimpleBendingNegative)
    {
        CalculationSide = calculationSide;
        PositiveFlexural = ulsRectangularSimpleBendingPositive;
        NegativeFlexural = ulsRectangularSimpleBendingNegative;
    }

    public EnumCalculationSide CalculationSide { get; set; }
    

    public ISectionDesignResultsUlsFlexural PositiveFlexural { get; set; }
    public ISectionDesignResultsUlsFlexural NegativeFlexural { get; set; }
    public ISectionDesignResultsUlsShear Shear { get; set; }

    /// <summary>
    /// The right face takes AsTop from the chosen side. In the default case both values are
    /// compared in square meters, so 5 cm² positive and 8 cm² negative give 8 cm².
    /// </summary>
    public Area AsRight
    {
        get
        {
            switch (CalculationSide)
            {
                case EnumCalculationSide.Positive:
                    return PositiveFlexural.AsTop;
                case EnumCalculationSide.Negative:
                    return NegativeFlexural.AsTop;
                default:
                    {
                        return Area.FromSquareMeters(Math.Max(PositiveFlexural.AsTop.SquareMeters, NegativeFlexural.AsTop.SquareMeters));
                    }
            }
        }
    }

    /// <summary>
    /// Same selection as AsRight, but it reads AsBottom for the left face.
    /// </summary>
    public Area AsLeft
    {
        get
        {
            switch (CalculationSide)
            {
                case EnumCalculationSide.Positive:
                    return PositiveFlexural.AsBottom;
                case EnumCalculationSide.Negative:
                    return NegativeFlexural.AsBottom;
                default:
                    {
                        return Area.FromSquareMeters(Math.Max(PositiveFlexural.AsBottom.SquareMeters, NegativeFlexural.AsBottom.SquareMeters));
                    }
            }
        }
    }

    public ISectionDesignResultsUls Copy()
    {
        return new SectionDesignResultsUls
        {
            CalculationSide = CalculationSide,
            PositiveFlexural = PositiveFlexural.Copy(),
            NegativeFlexural = NegativeFlexural.Copy(),
            Shear = Shear.Copy()
        };
    }
}
