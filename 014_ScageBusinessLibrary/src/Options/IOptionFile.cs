/*
 * Application options: destination and customer image paths, language, selected key, bars per
 * group, unit system and three named layouts. It also has flags for automatic calculation, bending
 * sign convention, disabling module 2 and auto-filled bar dimensions, plus the diameter used to
 * draw bars.
 */
using System.ComponentModel.DataAnnotations;
using SydeNo.ModelUtils;

namespace ScageBusinessLibrary.Options;

public interface IOptionFile
{
    string DestPath { get; }
    string CustomerImagePath { get; set; }
    string Language { get; set; }
    string SelectedKey { get; set; }

    int NumberOfBarsPerGroup { get; set; }

    EnumUnitSystem UnitSystem { get; set; }

    ILayout MaterialsLayout { get; set; }
    ILayout CalculatorLayout { get; set; }
    ILayout CrossSectionsLayout { get; set; }
    bool CalculateAutomatically { get; set; }
    bool ChangeBendingMomentSignConvention { get; set; }
    bool DisableModule2 { get; set; }
    bool FillAutomaticallyLongitudinalBarDimensions { get; set; }
    EnumDiameterSteelBarRepresentation DiameterUsedForSteelBarRepresentation { get; set; }
}
