/*
 * Steel grade record: name, sort order, yield strength Fy, grade type and a list of corrosion
 * ratios, all settable.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.SheetPile;

namespace ScageBusinessLibrary.SheetPile;
public interface ISteelGrade
{
    ISteelGrade CopyFrom();
    string Name { get; set; }
    int Order { get; set; }
    double Fy { get; set; }
    ISteelGradeType Type { get; set; }

    List<double> CorrosionImpedimentRatio { get; set; }
}
