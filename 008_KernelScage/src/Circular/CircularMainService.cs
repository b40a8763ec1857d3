/*
 * Runs the circular-wall module and collects its results into one object. It first adds
 * interpolated load sections at each personalized level to every phase, then optionally runs the
 * reinforced concrete cage analysis, and always runs the phase analysis. The level insertion must
 * come first, because the phase analyser reads these same phases and sees the added sections. The
 * elapsed time of each analysis is written to the console.
 */
using ScageBusinessLibrary.Wall;
using KernelReinforcedConcrete.Circular.Shared;
using KernelReinforcedConcrete.Circular.SlsFlexural;
using KernelReinforcedConcrete.Circular.UlsFlexural;
using Common;
using ScageBusinessLibrary.Phasage;

using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using System;
using UnitsNet;
using System.Linq;
using System.Diagnostics;

namespace KernelScage.Circular
{
    public class CircularMainService
    {
        public IModule1CircularResults GetResults(IModule1CircularInput input)
        {
            Module1CircularResults module1CircularResults = new Module1CircularResults();

            // Each personalized level is added to every phase before the analyses run, so the
            // phase results include those levels. Levels that already exist, in whatever unit, are
            // skipped to avoid duplicates.
            foreach (Length personalizedLevel in input.PersonnalizedLevels)
            {
                foreach (IPhase phase in input.PhasesItems)
                {
                    // The requested level is converted to each section's own unit before the
                    // comparison, so an equal level stored in another unit counts as a match.
                    if (phase.CircularLoadsSection.Any(n => n.Level.Equals(personalizedLevel.ToUnit(n.Level.Unit))) == false)
                    {
                        CircularLoadSectionHelpers.AddCircularLoadSectionByInterpolation(phase.CircularLoadsSection, personalizedLevel);
                    }
                }
            }

            // The cage results are filled and the done flag is set only when this flag is true;
            // otherwise both keep their default values.
            if (input.DoReinforcedConcreteCalculation)
            {
                module1CircularResults.IsReinforcedConcreteCalculationDone = true;

                var sw = new Stopwatch();
                sw.Start();
                CircularCageAnalyser circularCageAnalyser = new CircularCageAnalyser();
                module1CircularResults.CircularCageResults = circularCageAnalyser.GetCircularCageResults(input.CircularSection, input.CircularCage, input.WallMaterial, input.SigmaSlsZones, input.UlsSituation, input.SlsSituation);

                sw.Stop();
                Console.WriteLine($"KernelScage - Execution Time - Cage analyser : {sw.ElapsedMilliseconds} ms");
            }

            var swInterDiag = new Stopwatch();
            swInterDiag.Restart();
            CircularPhaseAnalyser phaseModule1Analyser = new CircularPhaseAnalyser();
            module1CircularResults.CircularPhaseResults = phaseModule1Analyser.GetCircularPhaseResults(input);
            swInterDiag.Stop();
            // Besides the elapsed time, the log line also reports how many phases were analysed.
            Console.WriteLine($"KernelScage - Execution Time - Phase analyser : {swInterDiag.ElapsedMilliseconds} ms ({input.PhasesItems.Count})");
            return module1CircularResults;
        }
    }
}
