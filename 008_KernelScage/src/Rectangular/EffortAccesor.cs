/*
 * Reads one effort value at a given level from section results sorted from highest to lowest
 * level. Outside the list it clamps to the end values, at a repeated level it resolves the two
 * values, and otherwise it interpolates.
 */
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using UnitsNet;

namespace KernelScage.Rectangular;

internal abstract class EffortAccesor : Abstract2DTools
{
    // On utilise un petit delta flottant car les cotes peuvent etre identiques a une tolerance pres
    // On utilise ce delta uniquement pour les egalites
    public static double FindEffortValue(Length level, List<ILoadsSectionResults> list, EnumSlsUls combination,
        Func<ILoadsSectionResults, double> getUlsValue, Func<ILoadsSectionResults, double> getSlsValue)
    {
        // The list must hold at least one point. At or above the top level the top value is
        // returned, and below the bottom level the bottom value; any combination other than Uls is
        // read as SLS.
        if (level >= list[0].Loads.Level)
        {
            if (combination != EnumSlsUls.Uls)
                return getSlsValue(list[0]);

            return getUlsValue(list[0]);
        }

        if (level < list[^1].Loads.Level)
        {
            if (combination != EnumSlsUls.Uls)
                return getSlsValue(list[^1]);

            return getUlsValue(list[^1]);
        }

        // Finds the first point at or below the level; e.g. levels 5, 3, 3, 0 m queried at 3 m
        // stop at i = 1, and since the next point repeats 3 m, GetExtremeValue picks between both
        // values, while a query at 4 m interpolates with i = 1.
        for (var i = 1; i <= list.Count - 1; i++)
            if (list[i].Loads.Level <= level)
            {
                if (!i.Equals(list.Count - 1))
                {
                    if (Math.Abs(level.Meters - list[i].Loads.Level.Meters) <
                        ScageBusinessLibrary.Shared.Constants.ToleranceDouble)
                    {
                        if (Math.Abs(list[i].Loads.Level.Meters - list[i + 1].Loads.Level.Meters) <
                            ScageBusinessLibrary.Shared.Constants.ToleranceDouble)
                        {
                            if (combination == EnumSlsUls.Uls)
                                return GetExtremeValue(new List<double> { getUlsValue(list[i]), getUlsValue(list[i + 1]) });

                            return GetExtremeValue(new List<double> { getSlsValue(list[i]), getSlsValue(list[i + 1]) });
                        }
                    }

                    return GetInterpolatedEffort(level, list, combination, getUlsValue, getSlsValue, i);
                }

                return GetInterpolatedEffort(level, list, combination, getUlsValue, getSlsValue, i);
            }

        return 0;
    }
}
