namespace ScageBusinessLibrary.Results.Circular;

/// <summary>
/// Module 1 results of a circular section: the cage check and the results of each phase.
/// </summary>
public interface IModule1CircularResults
{
    ICircularCageResults CircularCageResults { get; set; }
    List<ICircularPhaseResult> CircularPhaseResults { get; set; }
    bool IsReinforcedConcreteCalculationDone { get; set; }
}

/// <summary>
/// Results of the pile preliminary design: one analysis per pile.
/// </summary>
public interface IModule1CircularPreliminaryDesignResults
{
    List<ICircularPreliminaryDesignPileAnalysisResults> PileAnalysisResultItems { get; set; }
}

/// <summary>
/// Results of the interaction diagram generator: one analysis per diameter.
/// </summary>
public interface IModule1CircularInteractionDiagramResults
{
    List<ICircularPreliminaryDesignDiameterAnalysisResults> DiameterAnalysisResultItems { get; set; }
}

/// <summary>
/// ULS shear check of a circular section.
/// </summary>
public interface IShearResultsUls
{
    Force VEd { get; set; }
    Force VRdc { get; set; }
    Force VRdMax { get; set; }
    bool IsValidShearEffort { get; set; }
    Area AsTransMin { get; set; }
    Area AsTransNeeded { get; set; }
    Area AsTransAvailable { get; set; }
    bool IsValidShearReinforcementArea { get; set; }
    bool IsValid { get; set; }
    double MobilizationRateOfShearStrength { get; set; }
    double CotTheta { get; set; }
}
