/*
 * Builds a section of loads at level _zinter by treating the chosen moment diagram as two straight
 * segments and taking the moment where they meet. The first segment runs through sections A1 and
 * A2, the second through B1 and B2. GetNewLoadsSectionByInterpolation picks ULS or SLS and MNeg or
 * MPos moments from the constructor flags and writes each segment as level = intercept + slope ×
 * moment. It then solves the crossing, with separate branches for constant moment, constant level
 * and parallel segments, and hands the crossing moment to GenerateNewLoadsSection. That method
 * places the moment in the torsor for the chosen combination and side, fills the remaining efforts
 * from EffortAccesor.FindEffortValue at _zinter over _zref, and tags the result as Interpolated.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace KernelScage.Rectangular;

// This class generates a LoadsSectionResults with the interpolation of the diagram.
internal class LoadsSectionByInterpolationGenerator : EffortAccesor
{
    /// <summary>
    /// Level written into the returned section and passed to every FindEffortValue lookup.
    /// </summary>
    private readonly Length _zinter;

    /// <summary>
    /// Reference sections handed to FindEffortValue; the intersection itself never reads them.
    /// </summary>
    private readonly List<ILoadsSectionResults> _zref;

    /// <summary>
    /// A1 and A2 supply the two (moment, level) points of the first segment.
    /// </summary>
    private readonly ILoadsSectionResults _sectionA1;

    private readonly ILoadsSectionResults _sectionA2;

    /// <summary>
    /// B1 and B2 supply the two (moment, level) points of the second segment.
    /// </summary>
    private readonly ILoadsSectionResults _sectionB1;

    private readonly ILoadsSectionResults _sectionB2;

    /// <summary>
    /// Chooses whether ULS or SLS moments are intersected; the other combination is filled from
    /// lookups.
    /// </summary>
    private readonly EnumSlsUls _combination;

    /// <summary>
    /// Negative selects MNeg, any other value MPos; the opposite moment of the result is zero.
    /// </summary>
    private readonly EnumBendingSign _side;

    public LoadsSectionByInterpolationGenerator(Length zinter, List<ILoadsSectionResults> zref, ILoadsSectionResults sectionA1, ILoadsSectionResults sectionA2, ILoadsSectionResults sectionB1,
        ILoadsSectionResults sectionB2, EnumSlsUls combination, EnumBendingSign side)
    {
        _zinter = zinter;
        _zref = zref;
        _sectionA1 = sectionA1;
        _sectionA2 = sectionA2;
        _sectionB1 = sectionB1;
        _sectionB2 = sectionB2;
        _combination = combination;
        _side = side;
    }

    public ILoadsSectionResults GetNewLoadsSectionByInterpolation()
    {
        // xp and l receive the crossing moment and level.
        Torque xp;
        Length l;
        // xCa and xCb mark a segment whose two moments match within tolerance, xv1 and xv2 one
        // whose two levels match. In those cases q or w stays NaN and the intercept stays zero.
        var xCa = false;
        var xCb = false;
        var xv1 = false;
        var xv2 = false;
        double q = double.NaN;
        double w = double.NaN;
        var zCa = Length.Zero;
        var zcb = Length.Zero;
        var z1 = _sectionA1.Loads.Level;
        var z2 = _sectionA2.Loads.Level;
        var z3 = _sectionB1.Loads.Level;
        var z4 = _sectionB2.Loads.Level;
        Torque m1;
        Torque m2;
        Torque m3;
        Torque m4;
        if (_combination == EnumSlsUls.Uls)
        {
            if (_side == EnumBendingSign.Negative)
            {
                m1 = _sectionA1.Loads.Uls.MNeg;
                m2 = _sectionA2.Loads.Uls.MNeg;
                m3 = _sectionB1.Loads.Uls.MNeg;
                m4 = _sectionB2.Loads.Uls.MNeg;
            }
            else
            {
                m1 = _sectionA1.Loads.Uls.MPos;
                m2 = _sectionA2.Loads.Uls.MPos;
                m3 = _sectionB1.Loads.Uls.MPos;
                m4 = _sectionB2.Loads.Uls.MPos;
            }
        }
        else
        {
            if (_side == EnumBendingSign.Negative)
            {
                m1 = _sectionA1.Loads.Sls.MNeg;
                m2 = _sectionA2.Loads.Sls.MNeg;
                m3 = _sectionB1.Loads.Sls.MNeg;
                m4 = _sectionB2.Loads.Sls.MNeg;
            }
            else
            {
                m1 = _sectionA1.Loads.Sls.MPos;
                m2 = _sectionA2.Loads.Sls.MPos;
                m3 = _sectionB1.Loads.Sls.MPos;
                m4 = _sectionB2.Loads.Sls.MPos;
            }
            
        }

        // Segment A is written as z = zCa + q·m, where q is the level change per kN·m and zCa is
        // the level at zero moment. Equal moments are tested first, so two coincident points count
        // as constant moment. Example: m1=10, z1=0, m2=20, z2=2 give q=0.2 and zCa=-2.
        if (Math.Abs(m1.KilonewtonMeters - m2.KilonewtonMeters) < Constants.ToleranceDouble) xCa = true;
        else if (Math.Abs(z1.Meters - z2.Meters) < Constants.ToleranceDouble) xv1 = true;
        else
        {
            q = (z1.Meters - z2.Meters) / (m1.KilonewtonMeters - m2.KilonewtonMeters);
            zCa = Length.FromMeters(z1.Meters - q * m1.KilonewtonMeters);
        }

        // Segment B in the same form; m3=10, z3=4, m4=20, z4=2 give w=-0.2 and zcb=6.
        if (Math.Abs(m3.KilonewtonMeters - m4.KilonewtonMeters) < Constants.ToleranceDouble) xCb = true;
        else if (Math.Abs(z3.Meters - z4.Meters) < Constants.ToleranceDouble) xv2 = true;
        else
        {
            w = (z3.Meters - z4.Meters) / (m3.KilonewtonMeters - m4.KilonewtonMeters);
            zcb = Length.FromMeters(z3.Meters - w * m3.KilonewtonMeters);
        }

        // With both segments at constant moment there is no single crossing: a zero moment at a level
        // beyond the wall (UnitsNet 5 takes no NaN).
        if (xCa && xCb)
        {
            xp = Torque.Zero;
            l = Length.FromMeters(double.MaxValue);
        }
        else if (xCa)
        {
            // Segment A stays at moment m1, so the crossing takes m1 and reads the level of line B
            // there.
            xp = m1;
            l = Length.FromMeters(w * xp.KilonewtonMeters + zcb.Meters);
        }
        else if (xCb)
        {
            // Segment B stays at moment m3, so the crossing takes m3 and reads the level of line A
            // there.
            xp = m3;
            l = Length.FromMeters(q * xp.KilonewtonMeters + zCa.Meters);
        }
        else if (Math.Abs(q - w) < Constants.ToleranceDouble)
        {
            if (q.Equals(0))
                // Special case: it's a vertical line and all the point of the diagram have the same z.
                // We select that z.
                // It only happens in extreme moments and if all the longitudinal reinforcement is turn off between the two sections.
            {
                l = z1;
                xp = m1;
            }
            else
            {
                // If the lines are parallel, they never meet. There is not solution.
                l = z1 + Length.FromMeters(Math.Abs(z1.Meters - z2.Meters));
                // The level is set one span |z1 - z2| above z1, and the moment is read from line A
                // at that level.
                xp = Torque.FromKilonewtonMeters((l.Meters - zCa.Meters) / q);
            }
        }
        // One of the segments has a constant level, then, we make the meet to be at that level.
        else if (xv1)
        {
            // Line A is horizontal at z1, so the moment comes from line B at that level.
            l = z1;
            xp = Torque.FromKilonewtonMeters((l.Meters - zcb.Meters) / w);
        }
        else if (xv2)
        {
            // Line B is horizontal at z3, so the moment comes from line A at that level.
            l = z3;
            xp = Torque.FromKilonewtonMeters((l.Meters - zCa.Meters) / q);
        }
        else if (q.Equals(0))
        {
            l = z1;
            xp = Torque.FromKilonewtonMeters((l.Meters - zcb.Meters) / w);
        }

        // Intersection point between the two segments made of the two points of each one.
        else
        {
            // Substituting m = (z - zCa)/q into z = zcb + w·m gives z(1 - w/q) = zcb - (w/q)·zCa.
            // With the example values, w/q = -1, so l = (6 - 2)/2 = 2 m and xp = (2 + 2)/0.2 = 20
            // kN·m; line B gives the same point.
            l = (zcb - w / q * zCa) / (1 - w / q);
            xp = Torque.FromKilonewtonMeters((l.Meters - zCa.Meters) / q);
        }

        // Only the crossing moment is passed on; the new section is placed at _zinter.
        return GenerateNewLoadsSection(xp);
    }

    // We invent loads that have the moment more advantageous in each section and the other loads get from it relation from the other ones.
    private ILoadsSectionResults GenerateNewLoadsSection(Torque xp)
    {
        ITorsor eq;
        ITorsor eq2;

        // In this branch eq holds the ULS efforts and takes xp on the chosen side, while eq2 holds
        // SLS efforts built entirely from lookups.
        if (_combination == EnumSlsUls.Uls)
        {
            if (_side == EnumBendingSign.Negative)
            {
                eq = new Torsor { MNeg = xp, MPos = Torque.FromKilonewtonMeters(0) };
            }
            else
            {
                eq = new Torsor { MNeg = Torque.FromKilonewtonMeters(0), MPos = xp };
            }

            // N and V do not come from the segments; they are whatever FindEffortValue returns for
            // _zinter under ULS.
            eq.N = Force.FromKilonewtons(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Uls, n => n.Loads.Uls.N.Kilonewtons,
                n => n.Loads.Sls.N.Kilonewtons));
            eq.V = Force.FromKilonewtons(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Uls, n => n.Loads.Uls.V.Kilonewtons,
                n => n.Loads.Sls.V.Kilonewtons));
            // The SLS moment on the chosen side is looked up at _zinter, and the other side is
            // zero.
            eq2 = new Torsor
            {
                MNeg = _side == EnumBendingSign.Negative
                    ? Torque.FromKilonewtonMeters(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Sls,
                        n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters))
                    : Torque.Zero,
                MPos = _side == EnumBendingSign.Positive
                    ? Torque.FromKilonewtonMeters(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Sls,
                        n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters))
                    : Torque.Zero,
                N = Force.FromKilonewtons(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Sls, n => n.Loads.Uls.N.Kilonewtons,
                    n => n.Loads.Sls.N.Kilonewtons)),
                V = Force.FromKilonewtons(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Sls, n => n.Loads.Uls.V.Kilonewtons,
                    n => n.Loads.Sls.V.Kilonewtons))
            };
        }
        else
        {
            // For SLS the roles swap: eq is built entirely from ULS lookups, and eq2 receives xp.
            eq = new Torsor
            {
                MNeg = _side == EnumBendingSign.Negative
                    ? Torque.FromKilonewtonMeters(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Uls,
                        n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters))
                    : Torque.Zero,
                MPos = _side == EnumBendingSign.Positive
                    ? Torque.FromKilonewtonMeters(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Uls,
                        n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters))
                    : Torque.Zero,
                N = Force.FromKilonewtons(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Uls, n => n.Loads.Uls.N.Kilonewtons,
                    n => n.Loads.Sls.N.Kilonewtons)),
                V = Force.FromKilonewtons(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Uls, n => n.Loads.Uls.V.Kilonewtons,
                    n => n.Loads.Sls.V.Kilonewtons))
            };

            if (_side == EnumBendingSign.Negative)
            {
                eq2 = new Torsor { MNeg = xp, MPos = Torque.FromKilonewtonMeters(0) };
            }
            else
            {
                eq2 = new Torsor { MNeg = Torque.FromKilonewtonMeters(0), MPos = xp };
            }


            // SLS axial and shear forces are looked up at _zinter just like the ULS ones.
            eq2.N = Force.FromKilonewtons(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Sls, n => n.Loads.Uls.N.Kilonewtons,
                n => n.Loads.Sls.N.Kilonewtons));
            eq2.V = Force.FromKilonewtons(EffortAccesor.FindEffortValue(_zinter, _zref, EnumSlsUls.Sls, n => n.Loads.Uls.V.Kilonewtons,
                n => n.Loads.Sls.V.Kilonewtons));
        }

        // Marking the diagram as Interpolated distinguishes this built section from sections read
        // from an input diagram.
        var newSection = new LoadsSectionResults
        {
            Loads = new LoadsSection(eq, eq2) { Level = _zinter },
            OriginalDiagram = EnumDiagram.Interpolated
        };

        return newSection;
    }
}
