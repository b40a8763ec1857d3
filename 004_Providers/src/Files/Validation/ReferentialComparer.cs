using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary.Validation;

namespace Providers.Files.Validation
{
   /// <summary>
   /// Compares a reference and a new referential. Flattens both trees into a single map keyed on a stable
   /// structural path, matches values by that path (never by list/enumeration order), and classifies each
   /// bidirectionally. Numeric deltas are reported; tolerance/verdict policy is decided by the caller.
   /// </summary>
   public class ReferentialComparer
   {
      public ReferentialComparer()
      {
      }

      public ReferentialComparisonReport Compare(ScientificReferential reference, ScientificReferential current)
      {
         if (reference == null)
         {
            throw new ArgumentNullException(nameof(reference));
         }

         if (current == null)
         {
            throw new ArgumentNullException(nameof(current));
         }

         var report = new ReferentialComparisonReport
         {
            ReferenceProjectHash = reference.ProjectHash,
            CurrentProjectHash = current.ProjectHash,
         };

         var referenceFlat = Flatten(reference);
         var currentFlat = Flatten(current);

         var allPaths = new HashSet<string>(referenceFlat.Keys);
         allPaths.UnionWith(currentFlat.Keys);

         // Ordinal ordering of the paths gives the same diff order on every run, whatever order
         // the cases or sections came in.
         foreach (var path in allPaths.OrderBy(p => p, StringComparer.Ordinal))
         {
            // A path present on one side only leaves the other value null, which BuildDiff reports
            // as OnlyInReference or OnlyInCurrent.
            referenceFlat.TryGetValue(path, out var referenceValue);
            currentFlat.TryGetValue(path, out var currentValue);

            report.Diffs.Add(BuildDiff(path, referenceValue, currentValue));
         }

         return (report);
      }

      private ValueDiff BuildDiff(string path, ReferentialValue? reference, ReferentialValue? current)
      {
         var diff = new ValueDiff
         {
            Path = path,
            Unit = reference?.Unit ?? current?.Unit,
            ReferenceValue = reference?.Value,
            CurrentValue = current?.Value,
         };

         if (reference == null)
         {
            diff.Status = EnumReferentialValueStatus.New;
            return (diff);
         }

         if (current == null)
         {
            diff.Status = EnumReferentialValueStatus.Missing;
            return (diff);
         }

         var referenceValue = reference.Value;
         var currentValue = current.Value;

         if (double.IsNaN(referenceValue) && double.IsNaN(currentValue))
         {
            diff.Status = EnumReferentialValueStatus.Ok;
            return (diff);
         }

         // Any two infinities match, including +∞ against −∞, since only IsInfinity is tested.
         if (double.IsInfinity(referenceValue) && double.IsInfinity(currentValue))
         {
            diff.Status = EnumReferentialValueStatus.Ok;
            return (diff);
         }

         // One NaN against a finite value differs. A finite value against an infinity continues
         // and yields an infinite absolute error.
         if (double.IsNaN(referenceValue) != double.IsNaN(currentValue))
         {
            diff.Status = EnumReferentialValueStatus.Drift;
            return (diff);
         }

         diff.AbsoluteError = Math.Abs(referenceValue - currentValue);

         if (referenceValue == 0.0)
         {
            // Avoid divide-by-zero; a zero reference value cannot yield a meaningful relative error.
            diff.Status = diff.AbsoluteError.Value <= 0.0
               ? EnumReferentialValueStatus.Ok
               : EnumReferentialValueStatus.Drift;
            return (diff);
         }

         diff.RelativeError = diff.AbsoluteError.Value / Math.Abs(referenceValue);
         // Any non-zero relative error counts as Drift; no tolerance is applied here. For
         // example reference 2.0 and current 2.001 give absolute 0.001, relative 0.0005, so
         // Drift.
         diff.Status = diff.RelativeError.Value <= 0.0
            ? EnumReferentialValueStatus.Ok
            : EnumReferentialValueStatus.Drift;

         return (diff);
      }

      /// <summary>
      /// Walks the referential tree and emits a flat dictionary keyed by a stable structural path.
      /// Key format: Case[{name}] / [Envelope[{index}:{name}] / ]Phase[{phaseName}] / Section[{z:F4}m] / {key}.
      /// A case can carry either scalar Phases, or Envelopes. Both layouts are walked,
      /// so a case's full result surface is checked value by value.
      /// </summary>
      private static Dictionary<string, ReferentialValue> Flatten(ScientificReferential referential)
      {
         var result = new Dictionary<string, ReferentialValue>(StringComparer.Ordinal);

         foreach (var refCase in referential.Cases)
         {
            var casePath = "Case[" + refCase.Name + "]";

            foreach (var phase in refCase.Phases)
            {
               var phasePath = casePath + " / Phase[" + phase.Name + "]";
               AddSections(result, phasePath, phase.Sections);
            }

            foreach (var envelope in refCase.Envelopes)
            {
               // The envelope index is kept in the key so two envelopes with the same name stay
               // separate.
               var envelopePath = $"{casePath} / Envelope[{envelope.Index}:{envelope.Name}]";

               foreach (var phase in envelope.Phases)
               {
                  var phasePath = envelopePath + " / Phase[" + phase.Name + "]";
                  AddSections(result, phasePath, phase.Sections);
               }
            }
         }

         return (result);
      }

      private static void AddSections(Dictionary<string, ReferentialValue> result, string prefix, List<ReferentialSection> sections)
      {
         foreach (var section in sections)
         {
            // The level is rounded to four decimals, so 1.23456 m and 1.23461 m both become
            // Section[1.2346m] and the later one overwrites the earlier.
            var sectionPath = prefix + " / Section[" + section.LevelMeters.ToString("F4", CultureInfo.InvariantCulture) + "m]";

            foreach (var kvp in section.Values)
            {
               // Indexer assignment means a duplicate path keeps the last value written instead of
               // throwing.
               result[sectionPath + " / " + kvp.Key] = kvp.Value;
            }
         }
      }
   }
}
