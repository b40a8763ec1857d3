using UnitsNet;

namespace ScageBusinessLibrary.Phasage;

public class PhasageParameters : IPhasageParameters
{
    public PhasageParameters()
    {
        ShowPhasesGraph = false;
        LeftLegendOfGraph = "A";
        RightLegendOfGraph = "B";
        // Default spacing between calculation points along the wall, 0.5 m.
        MaxCalculationStep = Length.FromMeters(0.5);
        // Zero marks a wall depth or elevation that has not been set yet (UnitsNet 5 takes no NaN); an import bound
        // not set is null, 0 m being a level.
        Dbottom = Length.Zero;
        Dtop = Length.Zero;
        Offset = Length.FromMeters(0);
        KreaImportZTop = null;
        KreaImportZBottom = null;
    }

    public string LeftLegendOfGraph { get; set; }

    public string RightLegendOfGraph { get; set; }

    public bool ShowPhasesGraph { get; set; }

    public bool ShowInitialMoment { get; set; }

    public Length MaxCalculationStep { get; set; }

    public Length Dbottom { get; set; } //  Minimum depth of wall
    public Length Dtop { get; set; } //  Maximum elevation of wall
    public Length Offset { get; set; } //  Offset on the ground level for exceptional situations

    public Length? KreaImportZTop { get; set; }
    public Length? KreaImportZBottom { get; set; }
}
