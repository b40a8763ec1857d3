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
        // NaN marks a wall depth, elevation or import bound that has not been set yet.
        Dbottom = Length.FromMeters(double.NaN);
        Dtop = Length.FromMeters(double.NaN);
        Offset = Length.FromMeters(0);
        KreaImportZTop = Length.FromMeters(double.NaN);
        KreaImportZBottom = Length.FromMeters(double.NaN);
    }

    public string LeftLegendOfGraph { get; set; }

    public string RightLegendOfGraph { get; set; }

    public bool ShowPhasesGraph { get; set; }

    public bool ShowInitialMoment { get; set; }

    public Length MaxCalculationStep { get; set; }

    public Length Dbottom { get; set; } //  Minimum depth of wall
    public Length Dtop { get; set; } //  Maximum elevation of wall
    public Length Offset { get; set; } //  Offset on the ground level for exceptional situations

    public Length KreaImportZTop { get; set; }
    public Length KreaImportZBottom { get; set; }
}
