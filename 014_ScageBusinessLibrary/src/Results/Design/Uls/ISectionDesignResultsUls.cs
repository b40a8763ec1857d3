/*
 * Declares the ULS design of a section: flexural results for positive and negative bending, the
 * shear result, the side used for the calculation and a Copy method; it extends IDesign.
 */
using System;
using ScageBusinessLibrary.Results.Design.Shared;
using ScageBusinessLibrary.Results.Design.Uls.Shear;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Uls
{
    public interface ISectionDesignResultsUls : IDesign
    {
        EnumCalculationSide CalculationSide { get; set; }

        ISectionDesignResultsUlsFlexural PositiveFlexural { get; set; }

        ISectionDesignResultsUlsFlexural NegativeFlexural { get; set; }

        ISectionDesignResultsUlsShear Shear { get; set; }

        ISectionDesignResultsUls Copy();
    }
}
