/*
 * Reduces the plate results of one screen to height envelopes: for each distinct elevation Z, it
 * keeps the minimum and maximum of one quantity, either Un from displacements or Myy or Sy from
 * plate forces. Each public Get...EnvelopesList method calls a private helper that filters points
 * by Ecran, rounds Z to six decimals, groups on that rounded value and builds a dictionary of
 * min/max pairs. The entries are then sorted by descending Z into EnvelopLine objects.
 * CombineEnvelopes merges several such lists into a single envelope keyed on the same rounded
 * heights.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuaviFen.Resultats.Resultats3D
{
    /// <summary>
    /// One row of an envelope: a height Z with the smallest and largest value found there.
    /// </summary>
    public class EnvelopLine
    {
        public EnvelopLine(double z, double min, double max)
        {
            Z = z;
            Min = min;
            Max = max;
        }
        public double Z { get;  }
        public double Min { get; }
        public double Max { get; }
    }

    public static class Envelops3DHelpers
    {
        private static Dictionary<double, (double Min, double Max)> GetdUEnvelopesForScreen(List<DeplacementsNoeudPlaque> dispPts, int screen, double eps = 1e-6)
        {
            // Empty input returns an empty dictionary early. A list with no point on the requested
            // screen also ends up empty, through the filter.
            if (!dispPts.Any())
                return new Dictionary<double, (double, double)>();

            // Z is rounded to 6 decimals before grouping so that heights that differ only by
            // floating noise fall in one group; for example, 1.2345671 and 1.2345674 both become
            // 1.234567. Math.Round rounds midpoints to even here.
            var valGrouped = dispPts
                .Where(p => p.Ecran == screen)
                .Select(p => (Z: Math.Round(p.Z.ValueForChartControl, 6), Un: p.Un.ValueForChartControl))
                .GroupBy(p => p.Z);

            // Keys are unique after GroupBy, so ToDictionary never meets a duplicate. Each group
            // holds at least one point, so Min and Max always have a value.
            return valGrouped
                .ToDictionary(
                    g => g.Key,
                    g => (Min: g.Min(x => x.Un), Max: g.Max(x => x.Un))
                );
        }
        
        public static List<EnvelopLine> GetUEnvelopesList(List<DeplacementsNoeudPlaque> dispPts, int screen, double eps = 1e-6)
        {
            // The dictionary order is not relied on: entries are sorted by descending Z, so the
            // first line is the highest point.
            return GetdUEnvelopesForScreen(dispPts, screen, eps)
                .OrderByDescending(kvp => kvp.Key)
                .Select(kvp => new EnvelopLine(kvp.Key,kvp.Value.Min, kvp.Value.Max))
                .ToList();
        }
        
        public static List<EnvelopLine> GetMyyEnvelopesList(List<EffortsPointPlaque> effPts, int screen, double eps = 1e-6)
        {
            return GetdMyyEnvelopesForScreen(effPts, screen, eps)
                .OrderByDescending(kvp => kvp.Key)
                .Select(kvp => new EnvelopLine(kvp.Key,kvp.Value.Min, kvp.Value.Max))
                .ToList();
        }
        
        private static Dictionary<double, (double Min, double Max)> GetdMyyEnvelopesForScreen(List<EffortsPointPlaque> effPts, int screen, double eps)
        {
            if (!effPts.Any())
                return new Dictionary<double, (double, double)>();

            // The same filter, round and group steps as the Un helper are applied, with Myy as the
            // reduced value.
            var valGrouped = effPts
                .Where(p => p.Ecran == screen)
                .Select(p => (Z: Math.Round(p.Z.ValueForChartControl, 6), Myy: p.Myy.ValueForChartControl))
                .GroupBy(p => p.Z);

            return valGrouped
                .ToDictionary(
                    g => g.Key,
                    g => (Min: g.Min(x => x.Myy), Max: g.Max(x => x.Myy))
                );
        }
        
        public static List<EnvelopLine> GetSyEnvelopesList(List<EffortsPointPlaque> effPts, int screen, double eps = 1e-6)
        {
            return GetSyEnvelopesForScreen(effPts, screen, eps)
                .OrderByDescending(kvp => kvp.Key)
                .Select(kvp => new EnvelopLine(kvp.Key,kvp.Value.Min, kvp.Value.Max))
                .ToList();
        }
        
        private static Dictionary<double, (double Min, double Max)> GetSyEnvelopesForScreen(List<EffortsPointPlaque> effPts, int screen, double eps)
        {
            if (!effPts.Any())
                return new Dictionary<double, (double, double)>();

            // The same steps are applied again, with Sy as the reduced value.
            var valGrouped = effPts
                .Where(p => p.Ecran == screen)
                .Select(p => (Z: Math.Round(p.Z.ValueForChartControl, 6), Sy: p.Sy.ValueForChartControl))
                .GroupBy(p => p.Z);

            return valGrouped
                .ToDictionary(
                    g => g.Key,
                    g => (Min: g.Min(x => x.Sy), Max: g.Max(x => x.Sy))
                );
        }
        
        /// <summary>
        /// Lines from all the lists that share the same rounded Z become one line whose Min is the
        /// smallest Min and whose Max is the largest Max; for example, (z 2, -1, 3) and (z 2, -4,
        /// 1) give (z 2, -4, 3).
        /// </summary>
        public static List<EnvelopLine> CombineEnvelopes(List<List<EnvelopLine>> envelopesList)
        {
            // A null or empty outer list gives an empty result, and so do outer lists whose inner
            // lists are all empty.
            if (envelopesList == null || !envelopesList.Any())
                return new List<EnvelopLine>();
            
            var allLines = envelopesList.SelectMany(list => list).ToList();
            if (!allLines.Any())
                return new List<EnvelopLine>();
            
            return allLines
                .GroupBy(env => Math.Round(env.Z, 6))
                .Select(group => new EnvelopLine(
                    z: group.Key,                             
                    min: group.Min(env => env.Min),          
                    max: group.Max(env => env.Max)           
                ))
                .OrderByDescending(env => env.Z)       
                .ToList();
        }
    }
}
