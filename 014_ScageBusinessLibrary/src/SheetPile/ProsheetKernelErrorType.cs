/*
 * Outcome codes a kernel run reports, with NoError first at zero, so a default value equals
 * NoError. The others name why a run ended: it was stopped, or equilibrium was not reached in
 * general, or from too little or too much passive earth pressure, each split into classical and
 * Eurocode variants. Two seismic input conditions and two anchor level conflicts follow. Each
 * Description repeats its member name exactly.
 */
using System.ComponentModel;

namespace ScageBusinessLibrary.SheetPile;
public enum ProsheetKernelErrorType
{
    [Description("NoError")]
    NoError,
    [Description("CalculationStopped")]
    CalculationStopped,
    [Description("EquilibriumNotReached")]
    EquilibriumNotReached,
    [Description("EquilibriumNotReachedInsufficientPassiveEarthPressureClassical")]
    EquilibriumNotReachedInsufficientPassiveEarthPressureClassical,
    [Description("EquilibriumNotReachedInsufficientPassiveEarthPressureEurocode")]
    EquilibriumNotReachedInsufficientPassiveEarthPressureEurocode,
    [Description("EquilibriumNotReachedExcessivePassiveEarthPressureClassical")]
    EquilibriumNotReachedExcessivePassiveEarthPressureClassical,
    [Description("EquilibriumNotReachedExcessivePassiveEarthPressureEurocode")]
    EquilibriumNotReachedExcessivePassiveEarthPressureEurocode,
    [Description("SeismicInclinationGreaterThanTheAngleOfFrictionOfSoil")]
    SeismicInclinationGreaterThanTheAngleOfFrictionOfSoil,
    [Description("SeismicGammaStarIsNotPositive")]
    SeismicGammaStarIsNotPositive,
    [Description("NewAnchorLevelIsLowerThanRequiredWallBottomLevel")]
    NewAnchorLevelIsLowerThanRequiredWallBottomLevel,
    [Description("AnchorWallZtopNotFoundAtSlsBecauseUlsZanchorIsNotReached")]
    AnchorWallZtopNotFoundAtSlsBecauseUlsZanchorIsNotReached
}
