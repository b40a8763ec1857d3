/*
 * Produces the per-load-section results for one phase, either by shifting its load diagrams by an
 * offset and enveloping them, or, when the offset is effectively zero, by passing the reference
 * loads through unchanged. In the shifted case the phase feeds a chain of generators: offset
 * diagrams, then the levels where those diagrams intersect, then an ordered level list, and
 * finally the bending envelopes that become the phase's load results.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using UnitsNet;
using UnitsNet.Units;

namespace KernelScage.Rectangular
{
    internal class PhaseDesign
    {
        private IPhase _phase;
        public IPhaseResult Calculate(IPhase phase, Length offset)
        {
            _phase = phase;
            var phaseResult = new PhaseResult(_phase);

            // An offset below the tolerance, including any negative offset, skips the generator
            // chain, and the phaseResult built above is discarded in favour of a fresh one.
            if (offset.Meters < Constants.ToleranceDouble)
            {
                return GetLoadsSectionResultsWithoutCalculation(_phase);
            }

            var generator = new InitialLevelsGenerator(_phase);
            var offsetDiagrams = generator.GenerateOffsetDiagrams(offset);

            var intLevelsGenerator = new IntersectionLevelsGenerator(offsetDiagrams);
            var intLevels = intLevelsGenerator.GetIntersectionLevels();

            var orderedLevelGenerator = new OrderedLevelGenerator(offsetDiagrams, intLevels);

            var enveloppeGenerator = new EnveloppePhaseBendingGenerator(orderedLevelGenerator.GetOrderedLevels(), offsetDiagrams, offset);
            phaseResult.LoadResults = enveloppeGenerator.GetEnveloppes();

            return phaseResult;
        }

        private IPhaseResult GetLoadsSectionResultsWithoutCalculation(IPhase phase)
        {
            var phaseResult = new PhaseResult(phase);

            for(int i = 0; i < phase.LoadsSection.Count; i++)
            {
                var loadResults = GetLoadsSectionResultsFromLoadsSection(phase.LoadsSection[i], i);
                phaseResult.LoadResults.Add(new LoadsSectionResults(loadResults));
            }

            return phaseResult;
        }

        private ILoadsSectionResults GetLoadsSectionResultsFromLoadsSection(ScageBusinessLibrary.Loads.ILoadsSection item, int diagramIndex)
        {
            // Each section is tagged as the reference diagram, with its position in LoadsSection
            // as its index. Its SLS shear is set to zero on the value returned by GetClone, while
            // the ULS loads are assigned directly.
            var results = new LoadsSectionResults()
            {
                OriginalDiagram = ScageBusinessLibrary.Loads.EnumDiagram.Ref,
                DiagramIndex = diagramIndex
            };
            (results as LoadsSectionResultsModule1).Loads.Level = item.Level;
            (results as LoadsSectionResultsModule1).Loads.Uls = item.Uls;
            (results as LoadsSectionResultsModule1).Loads.Sls = item.Sls.GetClone();
            (results as LoadsSectionResultsModule1).Loads.Sls.V = Force.Zero;

            return results;
        }
    }
}
