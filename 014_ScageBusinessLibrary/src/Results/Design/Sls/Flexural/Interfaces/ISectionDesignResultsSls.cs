using ScageBusinessLibrary.Results.Design.Shared;
using UnitsNet;

namespace ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;

/// <summary>
/// SLS design of a section for positive and negative bending.
/// </summary>
public interface ISectionDesignResultsSls : IDesign
{
    EnumCalculationSide CalculationSide { get; set; }

    ISectionDesignResultsSlsFlexural PositiveFlexural { get; set; }

    ISectionDesignResultsSlsFlexural NegativeFlexural { get; set; }

    ISectionDesignResultsSls Copy();
}
