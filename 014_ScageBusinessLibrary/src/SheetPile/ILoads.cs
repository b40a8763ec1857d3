namespace ScageBusinessLibrary.SheetPile;
/// <summary>
/// One load case acting on the sheet pile section.
/// </summary>
public interface ILoads : IHasNumber
{
    ILoads CopyFrom();
    /// <summary>
    /// Returns a copy with the values converted from kN to MN.
    /// </summary>
    ILoads CopyKNToMN();

    #region properties

    double BucklingLength { get; set; }

    /// <summary>
    /// kN
    /// </summary>
    double NEd { get; set; }

    double MEd { get; set; }

    double MEdManual { get; set; }

    /// <summary>
    /// Absolute value of MEd.
    /// </summary>
    double MEdAbs { get; }

    /// <summary>
    /// kN
    /// </summary>
    double VEd { get; set; }

    /// <summary>
    /// kN
    /// </summary>
    double VEdAbs { get; }

    /// <summary>
    /// kN/cm²
    /// </summary>
    double E { get; set; }

    double Z { get; set; }

    /// <summary>
    /// Deprecated
    /// </summary>
    double Corrosion { get; set; }
    #endregion

    #region methods

    /// <summary>
    /// Tells whether the load case holds no load.
    /// </summary>
    bool IsNull();
    #endregion
}
