/*
 * Reads bending moments and other efforts off diagrams of section results ordered by level, and
 * picks extreme values from them. FindEffortValue clamps a level to the ends of a list ordered by
 * decreasing level, interpolates between the two entries around it with GetInterpolatedEffort, and
 * settles repeated levels through GetExtremeValue. Get3BendingsOnOneSide runs that lookup on the
 * down, reference and up diagrams for one bending sign, and GetExtremeTorqueOnOneSide reduces the
 * result to one signed extreme. IntersectionLevel and IsLevelInsideInterval work in the
 * moment–level plane to find where two diagram segments cross.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnitsNet;
using UnitsNet.Units;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Wall;

namespace KernelScage.Rectangular
{
    abstract class Abstract2DTools
    {
        /// <summary>
        /// Returns the value of largest magnitude with its sign kept, and ties go to the negative
        /// side. For {5, -7, 0}, max is 5 and min is -7, and since 7 equals -min the result is -7;
        /// for {4, -4} the result is -4. The first two branches handle lists whose other bound is
        /// exactly zero. An empty list makes Max throw.
        /// </summary>
        internal static double GetExtremeValue(List<double> list)
        {
            int count = list.Count();
            double max = list.Max();
            double min = list.Min();

            if (min < 0 && max == 0)
            {
                return min;
            }
            else if (max > 0 && min == 0)
            {
                return max;
            }
            else if (Math.Max(Math.Abs(min), Math.Abs(max)) == -min)
            {
                return min;
            }
            else
            {
                return max;
            }
        }

        /// <summary>
        /// Linearly interpolates the chosen effort at level between entries indexInTheList - 1 and
        /// indexInTheList, so the index must be at least 1. Uls uses getUlsValue and any other
        /// combination uses getSlsValue. Example: levels 0 m and -2 m with values 10 and 20 give 10
        /// + 10 × (-0.5 / -2) = 12.5 at -0.5 m. Dividing one Length by another gives the plain
        /// ratio used as the weight.
        /// </summary>
        internal static double GetInterpolatedEffort(Length level, List<ILoadsSectionResults> list, EnumSlsUls combination, Func<ILoadsSectionResults, double> getUlsValue, Func<ILoadsSectionResults, double> getSlsValue, int indexInTheList)
        {
            double effort;
            if (combination.Equals(EnumSlsUls.Uls))
            {
                var minuseffortValue = getUlsValue.Invoke(list[indexInTheList - 1]);
                var effortValue = getUlsValue.Invoke(list[indexInTheList]);
                // Two entries at the same level within tolerance would divide by zero, so the
                // lower entry's value is taken as it is.
                if (!(Math.Abs(list[indexInTheList].Loads.Level.Meters - list[indexInTheList - 1].Loads.Level.Meters) < Constants.ToleranceDouble))
                {
                    effort = minuseffortValue + ((effortValue - minuseffortValue) * (level - list[indexInTheList - 1].Loads.Level) / (list[indexInTheList].Loads.Level - list[indexInTheList - 1].Loads.Level));
                }
                else
                {
                    effort = effortValue;
                }
            }
            else
            {
                var minuseffortValue = getSlsValue.Invoke(list[indexInTheList - 1]);
                var effortValue = getSlsValue.Invoke(list[indexInTheList]);
                if (!(Math.Abs(list[indexInTheList].Loads.Level.Meters - list[indexInTheList - 1].Loads.Level.Meters) < Constants.ToleranceDouble))
                {
                    effort = minuseffortValue + ((effortValue - minuseffortValue) * (level - list[indexInTheList - 1].Loads.Level) / (list[indexInTheList].Loads.Level - list[indexInTheList - 1].Loads.Level));
                }
                else
                {
                    effort = effortValue;
                }
            }
            return effort;
        }

        /// <summary>
        /// True only when zinter lies strictly between both pairs of bounds. Each product is
        /// negative just when zinter is on opposite sides of its two bounds, so a level equal to
        /// any bound is rejected.
        /// </summary>
        internal static bool IsLevelInsideInterval(Length zinter, Length zA1, Length zA2, Length zB1, Length zB2)
        {
            return (zinter.Meters - zA1.Meters) * (zinter.Meters - zA2.Meters) < 0 && (zinter.Meters - zB1.Meters) * (zinter.Meters - zB2.Meters) < 0;
        }

        /// <summary>
        /// Finds the level where the lines through A1A2 and B1B2 meet. Each point is a (moment,
        /// level) pair, and each sloped segment is written as level = a × moment + b. A segment
        /// whose two moments match within tolerance is flagged vertical, and one whose levels match
        /// is flagged horizontal. Only sloped segments get a slope and an intercept; a1 and a2 stay
        /// NaN otherwise.
        /// </summary>
        internal static Length IntersectionLevel(Length zA1, Torque mA1, Length zA2, Torque mA2, Length zB1, Torque mB1, Length zB2, Torque mB2)
        {
            Torque m;
            Length z;

            bool segment1IsVertical = false;
            bool segment2IsVertical = false;
            bool segment1IsHorizontal = false;
            bool segment2IsHorizontal = false;

            double a1 = double.NaN;
            double a2 = double.NaN;
            Length b1 = Length.Zero;
            Length b2 = Length.Zero;
            if (Math.Abs(mA1.KilonewtonMeters - mA2.KilonewtonMeters) < Constants.ToleranceDouble) //Segment A1A2 is vertical
            {
                segment1IsVertical = true;
            }
            else if (Math.Abs(zA1.Meters - zA2.Meters) < Constants.ToleranceDouble)
            {
                segment1IsHorizontal = true;
            }
            else
            {
                a1 = (zA1.Meters - zA2.Meters) / (mA1.KilonewtonMeters - mA2.KilonewtonMeters);//Tangente au segment A1A2
                b1 = Length.FromMeters(zA1.Meters - a1 * mA1.KilonewtonMeters);
            }

            if (Math.Abs(mB1.KilonewtonMeters - mB2.KilonewtonMeters) < Constants.ToleranceDouble)//Segment B1B2 is vertical
            {
                segment2IsVertical = true;
            }
            else if (Math.Abs(zB1.Meters - zB2.Meters) < Constants.ToleranceDouble)
            {
                segment2IsHorizontal = true;
            }
            else
            {
                a2 = (zB1.Meters - zB2.Meters) / (mB1.KilonewtonMeters - mB2.KilonewtonMeters);//Tangente au segment B1B2
                b2 = Length.FromMeters(zB1.Meters - a2 * mB1.KilonewtonMeters);
            }

            // Two constant-moment segments do not cross: the level returned lies beyond every interval
            // (UnitsNet 5 takes no NaN), so callers find it outside rather than get an exception.
            if (segment1IsVertical && segment2IsVertical)//This situation should not occur
            {
                z = Length.FromMeters(double.MaxValue);
            }
            else if (segment1IsVertical)
            {
                // With A at constant moment, B's line is evaluated at that moment; a2 and b2 are
                // set unless B is at constant depth, in which case B's depth is taken.
                m = mA1;
                z = segment2IsHorizontal ? zB1 : Length.FromMeters(a2 * m.KilonewtonMeters + b2.Meters);
            }
            else if (segment2IsVertical)
            {
                m = mB1;
                z = segment1IsHorizontal ? zA1 : Length.FromMeters(a1 * m.KilonewtonMeters + b1.Meters);
            }
            else if (Math.Abs(a1 - a2) < Constants.ToleranceDouble)
            {
                if (a1.Equals(0))
                {
                    z = zA1;
                }
                else
                {
                    // This level equals zA2 when zA2 is above zA1, and lies above zA1 otherwise.
                    // It is therefore never strictly between zA1 and zA2, and
                    // IsLevelInsideInterval rejects it.
                    z = (zA1 + Length.FromMeters(Math.Abs(zA1.Meters - zA2.Meters)));
                }
            }
            else if (segment1IsHorizontal)
            {
                z = zA1;
            }
            else if (segment2IsHorizontal)
            {
                z = zB1;
            }
            else if (a1.Equals(0))
            {
                z = zA1;
            }
            else
            {
                // Solves a1 m + b1 = a2 m + b2 for the level, which equals (a1 b2 - a2 b1) / (a1 -
                // a2) once the numerator and denominator are multiplied through by a1. Example:
                // the lines level = m and level = -m + 4 give (4 - (-1) × 0) / (1 - (-1)) = 2 m.
                z = ((b2 - (a2 / a1) * b1) / (1 - (a2 / a1)));
            }
            return z;
        }

        /// <summary>
        /// Returns the effort at level from a list ordered by decreasing level, with entry 0 at the
        /// top. A level at or above the top takes the top value, and a level below the bottom takes
        /// the bottom value. Otherwise the first entry i at or below the level is found, and the
        /// value is interpolated between entries i - 1 and i.
        /// </summary>
        internal static double FindEffortValue(Length level, List<ILoadsSectionResults> list, EnumSlsUls combination, int loadSectionIndex, Func<ILoadsSectionResults, double> getUlsValue, Func<ILoadsSectionResults, double> getSlsValue)
        {
            List<double> values = new List<double>(); // value may be either sollicitation value either quantitative results
            if (level >= list[0].Loads.Level)
            {
                if (combination.Equals(EnumSlsUls.Uls))
                {
                    return getUlsValue.Invoke(list[0]);
                }
                else
                {
                    return getSlsValue.Invoke(list[0]);
                }
            }
            else if (level < list[list.Count - 1].Loads.Level)
            {
                if (combination.Equals(EnumSlsUls.Uls))
                {
                    return getUlsValue.Invoke(list[list.Count - 1]);
                }
                else
                {
                    return getSlsValue.Invoke(list[list.Count - 1]);
                }
            }
            for (var i = 1; i <= list.Count() - 1; i++) // We work on the list, with index defined in the loop (from i-1 to i) ; To work on the top values, we have to begin from index 0 to index 1, etc.
            {
                if (list[i].Loads.Level <= level)
                {
                    if (!i.Equals(list.Count - 1))
                    {
                        // When the level sits exactly on entry i and entry i + 1 repeats that
                        // level, the diagram jumps there and interpolation cannot pick a side.
                        if (Math.Abs(level.Meters - list[i].Loads.Level.Meters) < Constants.ToleranceDouble)
                        {
                            if (Math.Abs(list[i].Loads.Level.Meters - list[i + 1].Loads.Level.Meters) < Constants.ToleranceDouble)
                            {
                                if (combination.Equals(EnumSlsUls.Uls))
                                {
                                    var previousValue = getUlsValue.Invoke(list[i]);
                                    var nextValue = getUlsValue.Invoke(list[i + 1]);
                                    // If the lower value is not greater, the extreme of both sides
                                    // and zero is kept: with 10 above the jump and -15 below it,
                                    // GetExtremeValue({10, -15, 0}) gives -15. Otherwise only the
                                    // value at loadSectionIndex in this list is used.
                                    if (Math.Abs(previousValue - nextValue) < Constants.ToleranceDouble || nextValue < previousValue)
                                    {
                                        values = new List<double> { previousValue, nextValue, 0 };
                                    }
                                    else
                                    {
                                        values = new List<double> { getUlsValue.Invoke(list[loadSectionIndex]), 0, 0 };
                                    }

                                }
                                else
                                {
                                    var previousValue = getSlsValue.Invoke(list[i]);
                                    var nextValue = getSlsValue.Invoke(list[i + 1]);
                                    if (Math.Abs(previousValue - nextValue) < Constants.ToleranceDouble || nextValue < previousValue)
                                    {
                                        values = new List<double> { previousValue, nextValue, 0 };
                                    }
                                    else
                                    { 
                                        values = new List<double> { getSlsValue.Invoke(list[loadSectionIndex]), 0, 0 };
                                    }

                                }
                                return GetExtremeValue(values);
                            }
                        }
                        return GetInterpolatedEffort(level, list, combination, getUlsValue, getSlsValue, i);
                    }
                    else // i.e.: i = list.Count() - 1
                    {
                        return GetInterpolatedEffort(level, list, combination, getUlsValue, getSlsValue, i);
                    }
                }
            }
            // Reached only when no entry from index 1 onward lies at or below the level.
            return 0;
        }

        /// <summary>
        /// Gives, in kilonewton-metres, the signed value of largest magnitude among the three
        /// diagram values and zero. Because zero is in the list, a set of all positive values
        /// yields its maximum and a set of all negative values yields its minimum.
        /// </summary>
        internal static Torque GetExtremeTorqueOnOneSide(EnumBendingSign bendingSign, EnumSlsUls combination, Length level, ILoadsSectionResults loadsSection, IOffsetDiagrams offsetDiagrams)
        {
            return Torque.FromKilonewtonMeters(GetExtremeValue(Get3BendingsOnOneSide(bendingSign, combination, level, loadsSection, offsetDiagrams)));
        }

        /// <summary>
        /// Looks up the same level in the down, reference and up diagrams. It reads MPos for
        /// positive bending and MNeg otherwise, and uses loadsSection.DiagramIndex as the fallback
        /// index at jumps. A zero is added, so four values come back sorted from largest to
        /// smallest: 12, -3 and 7 become {12, 7, 0, -3}.
        /// </summary>
        internal static List<double> Get3BendingsOnOneSide(EnumBendingSign bendingSign, EnumSlsUls combination, Length level, ILoadsSectionResults loadsSection, IOffsetDiagrams offsetDiagrams)
        {
            List<double> mValues = new List<double>(4);
            //Get down diagram effort value
            Torque mDown;
            Torque mRef;
            Torque mUp;
            if(bendingSign.Equals(EnumBendingSign.Positive))
            {
                mDown = Torque.FromKilonewtonMeters(FindEffortValue(level, offsetDiagrams.DownDiagram, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters));
                mRef = Torque.FromKilonewtonMeters(FindEffortValue(level, offsetDiagrams.RefDiagram, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters));
                mUp = Torque.FromKilonewtonMeters(FindEffortValue(level, offsetDiagrams.UpDiagram, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MPos.KilonewtonMeters, n => n.Loads.Sls.MPos.KilonewtonMeters));

            }
            else
            {
                mDown = Torque.FromKilonewtonMeters(FindEffortValue(level, offsetDiagrams.DownDiagram, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters));
                mRef = Torque.FromKilonewtonMeters(FindEffortValue(level, offsetDiagrams.RefDiagram, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters));
                mUp = Torque.FromKilonewtonMeters(FindEffortValue(level, offsetDiagrams.UpDiagram, combination, loadsSection.DiagramIndex, n => n.Loads.Uls.MNeg.KilonewtonMeters, n => n.Loads.Sls.MNeg.KilonewtonMeters));
            }
            mValues.Add(mDown.KilonewtonMeters);
            mValues.Add(mRef.KilonewtonMeters);
            mValues.Add(mUp.KilonewtonMeters);
            mValues.Add(0);
            mValues.Sort();
            mValues.Reverse();
            return mValues;
        }
    }
}
