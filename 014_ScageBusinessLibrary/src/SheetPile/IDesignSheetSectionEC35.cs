/*
 * Design values of a sheet pile section, grouped in regions: section geometry, yield strength and
 * its class 3 reductions, the Gamma0 and Gamma1 factors, resistances NplRd, McRd, VplRd and VbRd,
 * and the section class. Only Fy, FyRed, Gamma0, Gamma1 and SheetSection have setters, so those
 * are the inputs a caller can change and every other member is read back. Members whose own
 * comments say spreadsheet only are still part of the contract and must be implemented.
 */
namespace ScageBusinessLibrary.SheetPile;
public interface IDesignSheetSectionEC35
{
    #region EPROFILE

    double Wel { get; }
    double Wpl { get; }
    double Alpha { get; }
    double AlphaCte { get; }
    double H { get; }
    double B { get; }
    double Bs { get; }
    double Bd { get; }
    double BTfEpsilonIniClass3 { get; }
    double Tf { get; }
    double Tw { get; }
    double W { get; }
    /// <summary>
    /// Deprecated - not used in calculation - spreadsheet only
    /// </summary>
    double C { get; }
    double Xi { get; }

    double Ncr { get; }
    double ShearArea { get; }

    /// <summary>
    /// Deprecated - not used in calculation - spreadsheet only
    /// </summary>
    double E { get; }
    double Lambda { get; }
    /// <summary>
    /// LambdaBarre here; IResultsBucklingBendingAxial uses LambdaBar for its settable value.
    /// </summary>
    double LambdaBarre { get; }
    double Phi { get; }
    double RhoP { get; }
    /// <summary>
    /// Deprecated - not used in calculation - spreadsheet only
    /// </summary>
    double Epsilon { get; }
    double EpsilonIniClass3 { get; }
    double FactorClass3 { get; }

    /// <summary>
    /// Unsupported WaterReduction!
    /// </summary>
    double FyReductionWater { get; }
    double FyReducedBeforeReductionClass3 { get; }
    /// <summary>
    /// Deprecated - not used in calculation - spreadsheet only
    /// </summary>
    double EpsilonRed { get; }
    double EpsilonReducedClass3 { get; }
    /// <summary>
    /// Deprecated - not used in calculation - spreadsheet only
    /// </summary>
    double FyReducedClass3 { get; }
    bool FyReductionNeeded { get; }
    #endregion

    #region US_FY_YIELD_STRENGHT_ACTIVE_CELL

    double Fy { get; set; }
    double FyRed { get; set; }
    double FyIniClass3 { get; }
    #endregion

    #region GM0_PARTIAL_SAFETY_FACTOR_CELL

    double Gamma0 { get; set; }
    #endregion

    #region GM1_PARTIAL_SAFETY_FACTOR_CELL

    double Gamma1 { get; set; }
    #endregion

    #region SUS_SECTION_USED_CELL

    /// <summary>
    /// Settable link to the ISheetSection these values belong to.
    /// </summary>
    ISheetSection SheetSection { get; set; }
    #endregion

    #region TYPE_SSP_TYPE_PILE

    SheetPileType Type { get; }
    #endregion

    #region NPL_COMPONENT_STRENGHT_AXIAL_CELL

    double NplRd { get; }
    #endregion

    #region MC_COMPONENT_STRENGHT_BENDING_CELL

    double McRd { get; }
    #endregion

    #region VPL_COMPONENT_STRENGHT_SHEAR_CELL

    double VplRd { get; }
    #endregion

    #region VB_COMPONENT_STRENGHT_BUCKLING_CELL

    double BuckL { get; }
    double Fvb { get; }
    double VbRd { get; }
    #endregion

    #region TABULATED_CLASS_CLASS

    /// <summary>
    /// Three integer classes: the base class and its values before and after class 3 reduction.
    /// </summary>
    int Class { get; }
    int ClassIniClass3 { get; }
    int ClassReducedClass3 { get; }
    #endregion

    #region NAME_NAME_CELL

    string Name { get; }
    #endregion

    #region BETA_BETA_FACTORS

    /// <summary>
    /// Read-only here, while IBetaFactors declares BetaB and BetaD with setters.
    /// </summary>
    double BetaB { get; }
    double BetaD { get; }
    #endregion

    #region X_DIMENSIONLESS_AXIAL_STRESS

    double HwDiff { get; }
    #endregion
}
