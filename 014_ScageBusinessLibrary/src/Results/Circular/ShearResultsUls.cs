/*
 * Mutable shear check record: acting and resisting forces, minimum, needed and available
 * transverse areas, a validity flag per part and overall, a mobilization rate and cot theta.
 */
namespace ScageBusinessLibrary.Results.Circular;

public class ShearResultsUls : IShearResultsUls
{
    public UnitsNet.Force VEd { get; set; }
    public UnitsNet.Force VRdc { get; set; }
    public UnitsNet.Force VRdMax { get; set; }
    public bool IsValidShearEffort { get; set; }

    public UnitsNet.Area AsTransMin { get; set; }
    public UnitsNet.Area AsTransNeeded { get; set; }
    public UnitsNet.Area AsTransAvailable { get; set; }
    public bool IsValidShearReinforcementArea { get; set; }

    public bool IsValid { get; set; }


    public double MobilizationRateOfShearStrength { get; set; }
    public double CotTheta { get; set; }
}
