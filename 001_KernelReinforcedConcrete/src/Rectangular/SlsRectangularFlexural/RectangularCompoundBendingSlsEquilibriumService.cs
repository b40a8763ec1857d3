/*
 * Solves one equilibrium pass for a section made of homogenized steel plus the concrete assumed to
 * be compressed. GetSlsEquilibrium uses the previous bottom stress and slope to place the
 * compressed zone between x1 and x2. It integrates the concrete area and its first and second
 * moments about the bottom face over that zone and adds the steel sums. It then solves two linear
 * equations for the new bottom stress and slope, and returns them with the zone limits and the
 * summed properties.
 */
using System;
using ScageBusinessLibrary.Loads;
using UnitsNet;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Checks;
using ScageBusinessLibrary.Shared;
using Force = UnitsNet.Force;
using Torque = UnitsNet.Torque;

namespace KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural
{
  public class RectangularCompoundBendingSlsEquilibriumService : IRectangularCompoundBendingSlsEquilibriumService
  {
    public Length CompressedHeight { get; private set; }


    #region Constructors

    public RectangularCompoundBendingSlsEquilibriumService(Area sa, double ma, double ia,
      IPolygonSectionGeometry sectionGeometry, Pressure concreteBottomStress, double slopeStressDiagram, Force n, Torque m)
    {
      _sa = sa;
      _ma = ma;
      _ia = ia;
      _sectionGeometry = sectionGeometry;
      _concreteBottomStress = concreteBottomStress;
      _slopeStressDiagram = slopeStressDiagram;
      _axialLoad = n;
      _bendingMoment = m;
    }
    #endregion

    #region Fields

    /// <summary>
    /// The steel sums come from the caller, already scaled by AlphaE and taken about the bottom
    /// face.
    /// </summary>
    private readonly Area _sa;
    private readonly double _ma;
    private readonly double _ia;
    private readonly IPolygonSectionGeometry _sectionGeometry;
    /// <summary>
    /// The bottom stress and slope of the previous pass, used to find where the concrete stress is
    /// positive.
    /// </summary>
    private readonly Pressure _concreteBottomStress;
    private readonly double _slopeStressDiagram;
    private readonly Force _axialLoad;
    private readonly Torque _bendingMoment;

    #endregion

    #region Methods

    public ICompoundBendingSlsEquilibriumResults GetSlsEquilibrium()
    {
      //Define valores iniciais da altura comprimida 
      Length x1Length = Length.Zero;
      // The zone starts as the full depth: H for a T-section, thickness otherwise.
      Length x2Length;
      if (_sectionGeometry is ITSectionGeometry tSectionGeometry)
        x2Length = tSectionGeometry.H;
      else
        x2Length = _sectionGeometry.Thickness;

      // A flat diagram means uniform stress. A negative stress leaves no concrete because x2 drops
      // to zero; a zero or positive stress keeps the full depth.
      if (Math.Abs(_slopeStressDiagram) < Constants.ToleranceDouble)
      {
        if (_concreteBottomStress.Megapascals < 0)
          x2Length = Length.Zero;
      }
      else
      {
        // A positive slope puts compression above the zero-stress height, so that height becomes
        // x1. A negative slope puts compression below it, so it becomes x2.
        if (_slopeStressDiagram > 0)
        {
          x1Length = GetXValue(_sectionGeometry);
        }
        else
        {
          x2Length = GetXValue(_sectionGeometry);
        }
      }

      CompressedHeight = x2Length - x1Length;

      var sbValue = Sb(_sectionGeometry, x1Length, x2Length);
      var mbValue = Mb(_sectionGeometry, x1Length, x2Length);
      var ibValue = Ib(_sectionGeometry, x1Length, x2Length);

      var singleS = _sa + sbValue;
      var singleM = _ma + mbValue;
      var singleI = _ia + ibValue;

      // Equilibrium requires N = S·σb + Mm·k and M = Mm·σb + I·k for bottom stress σb and slope k.
      // This value is the determinant I·S − Mm², and the next two lines apply Cramer's rule.
      var specialCalc = singleI * singleS.SquareMeters - Math.Pow(singleM, 2);
      var stressConcreteBottom = Pressure.FromMegapascals((singleI * _axialLoad.Meganewtons - singleM * _bendingMoment.MeganewtonMeters) / specialCalc);
      var slopeStressDiagram = (-singleM * _axialLoad.Meganewtons + singleS.SquareMeters * _bendingMoment.MeganewtonMeters) / specialCalc;

      return new CompoundBendingSlsEquilibriumResults(stressConcreteBottom, slopeStressDiagram, x1Length, x2Length, singleS.SquareMeters, singleM, singleI);
    }

    /// <summary>
    /// Returns the concrete area between x1 and x2. A T-section has its web from the bottom up to
    /// hw = H − Ht and its flange above, so the zone is split at hw. Circular sections, and
    /// T-sections that are not ITSectionGeometry, add nothing.
    /// </summary>
    private Area Sb(IPolygonSectionGeometry sectionGeometry, Length x1, Length x2)
    {
      var sbvalue = Area.Zero;
      switch (sectionGeometry.GetSectionType())
      {
        case WallSectionType.Rectangular:
          sbvalue = sectionGeometry.Width * (x2 - x1);
          break;
        case WallSectionType.Circular:
          break;
        case WallSectionType.TSection:
          if (sectionGeometry is ITSectionGeometry tSectionGeometry)
          {
            var h = tSectionGeometry.H;
            var ht = tSectionGeometry.Ht;
            var bt = tSectionGeometry.Bt;
            var bw = tSectionGeometry.Bw;
            var hw = h - ht;
            // Example: H 0.6 m and Ht 0.15 m give hw 0.45 m. With x1 0.3 m, x2 0.6 m, Bt 1.0 m and
            // Bw 0.3 m, the straddling branch gives 1.0 × 0.15 + 0.3 × 0.15 = 0.195 m².
            if (hw <= x1 && hw <= x2)
              sbvalue = bt * (x2 - x1);
            else if (x1 < hw && hw <= x2)
            {
              sbvalue = bt * (x2 - hw);
              sbvalue += bw * (hw - x1);
            }
            else if (x1 < hw && x2 <= hw)
              sbvalue = bw * (x2 - x1);
          }
          break;
      }

      return sbvalue;
    }

    /// <summary>
    /// Returns the first moment about the bottom face, b/2·(x2² − x1²) for each width strip, split
    /// at hw as in Sb.
    /// </summary>
    private double Mb(IPolygonSectionGeometry sectionGeometry, Length x1Length, Length x2Length)
    {
      var mbvalue = 0.0;
      var x1 = x1Length.Meters;
      var x2 = x2Length.Meters;
      switch (sectionGeometry.GetSectionType())
      {
        case WallSectionType.Rectangular:
          // Example: a width of 1 m over 0 to 0.5 m gives 0.5 × 0.25 = 0.125 m³.
          mbvalue = sectionGeometry.Width.Meters / 2 * (Math.Pow(x2, 2) - Math.Pow(x1, 2));
          break;
        case WallSectionType.Circular:
          break;
        case WallSectionType.TSection:
          if (sectionGeometry is ITSectionGeometry tSectionGeometry)
          {
            var h = tSectionGeometry.H.Meters;
            var ht = tSectionGeometry.Ht.Meters;
            var bt = tSectionGeometry.Bt.Meters;
            var bw = tSectionGeometry.Bw.Meters;
            var hw = h - ht;
            if (hw <= x1 && hw <= x2)
              mbvalue = bt / 2 * (Math.Pow(x2, 2) - Math.Pow(x1, 2));
            else if (x1 < hw && hw <= x2)
            {
              mbvalue = bt / 2 * (Math.Pow(x2, 2) - Math.Pow(hw, 2));
              mbvalue += bw / 2 * (Math.Pow(hw, 2) - Math.Pow(x1, 2));
            }
            else if (x1 < hw && x2 <= hw)
              mbvalue = bw / 2 * (Math.Pow(x2, 2) - Math.Pow(x1, 2));
          }
          break;
      }

      return mbvalue;
    }

    /// <summary>
    /// Returns the second moment about the bottom face, b/3·(x2³ − x1³) for each width strip, with
    /// the same split at hw.
    /// </summary>
    private double Ib(IPolygonSectionGeometry sectionGeometry, Length x1Length, Length x2Length)
    {
      var ibvalue = 0.0;
      var x1 = x1Length.Meters;
      var x2 = x2Length.Meters;
      switch (sectionGeometry.GetSectionType())
      {
        case WallSectionType.Rectangular:
          // The same example gives 0.125 / 3 ≈ 0.0417 m⁴.
          ibvalue = sectionGeometry.Width.Meters / 3 * (Math.Pow(x2, 3) - Math.Pow(x1, 3));
          break;
        case WallSectionType.Circular:
          break;
        case WallSectionType.TSection:
          if (sectionGeometry is ITSectionGeometry tSectionGeometry)
          {
            var h = tSectionGeometry.H.Meters;
            var ht = tSectionGeometry.Ht.Meters;
            var bt = tSectionGeometry.Bt.Meters;
            var bw = tSectionGeometry.Bw.Meters;
            var hw = h - ht;
            if (hw <= x1 && hw <= x2)
              ibvalue = bt / 3 * (Math.Pow(x2, 3) - Math.Pow(x1, 3));
            else if (x1 < hw && hw <= x2)
            {
              ibvalue = bt / 3 * (Math.Pow(x2, 3) - Math.Pow(hw, 3));
              ibvalue += bw / 3 * (Math.Pow(hw, 3) - Math.Pow(x1, 3));
            }
            else if (x1 < hw && x2 <= hw)
              ibvalue = bw / 3 * (Math.Pow(x2, 3) - Math.Pow(x1, 3));
          }
          break;
      }

      return ibvalue;
    }

    /// <summary>
    /// Finds the height where the linear stress σb + k·z is zero, clamped between 0 and the section
    /// depth; circular sections return zero. Example: σb −2 MPa with a slope of 10 MPa/m gives 0.2
    /// m. With σb +2 MPa and the same slope the result is −0.2, which is clamped to 0.
    /// </summary>
    private Length GetXValue(ISectionGeometry sectionGeometry)
    {
      var xValue = Length.Zero;
      switch (sectionGeometry.GetSectionType())
      {
        case WallSectionType.Rectangular:
          xValue = Length.FromMeters(Math.Max(0, Math.Min(-_concreteBottomStress.Megapascals / _slopeStressDiagram, _sectionGeometry.Thickness.Meters)));
          break;
        case WallSectionType.Circular:
          break;
        case WallSectionType.TSection:
          if (sectionGeometry is ITSectionGeometry tSectionGeometry)
            xValue = Length.FromMeters(Math.Max(0, Math.Min(-_concreteBottomStress.Megapascals / _slopeStressDiagram, tSectionGeometry.H.Meters)));
          break;
      }

      return xValue;
    }

    #endregion
  }
}
