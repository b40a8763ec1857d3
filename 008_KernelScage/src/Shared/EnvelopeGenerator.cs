/*
 * Builds per-phase envelope results for circular sections from each phase's list of load sections,
 * which the code reads as ordered from the highest level down. GetCircularPhaseResults drives the
 * flow. It collects singular levels where a load component turns or a personalized level falls on
 * a section, takes the overall top and bottom across phases, and merges both into one descending
 * mesh. When shifted diagrams are recalculated, each phase gets one result per mesh level: axial
 * and shear forces by linear interpolation, and each bending moment as an extremum over a window
 * of plus or minus the offset length. Otherwise each phase's sections are copied as they are.
 */
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results.Circular;
using UnitsNet;
using NotOverridableLoadResults = ScageBusinessLibrary.Loads.CircularLoadsSection;
using NotOverridableTorsor = ScageBusinessLibrary.Loads.CircularTorsor;
using OverridableLoadResults = ScageBusinessLibrary.Results.Circular.CircularLoadSectionResult;
using OverridablePhaseResult = ScageBusinessLibrary.Results.Circular.CircularPhaseResult;

namespace KernelScage.Shared
{
    /// <summary>
    /// Holds only the settings passed at construction, so each call to GetCircularPhaseResults
    /// rebuilds its results from the current content of the stored lists.
    /// </summary>
    public class EnvelopeGenerator
    {
        /// <summary>
        /// The lists are kept by reference, so later changes to the caller's phases or personalized
        /// levels show in the next call; no argument is checked here.
        /// </summary>
        public EnvelopeGenerator
        (
                List<IPhase> phases 
            , bool recalculateShiftedDiagrams
            , Length offsetLength
            , Length maxCalculationStep
            , List<Length> personnalizedLevels 
        )
        {
            Phases = phases;
            RecalculateShiftedDiagrams = recalculateShiftedDiagrams;
            OffsetLength = offsetLength;
            MaxCalculationStep = maxCalculationStep;
            PersonnalizedLevels = personnalizedLevels;
        }

        private List<IPhase> Phases { get; }
        /// <summary>
        /// Chooses in GeneratePhaseEnveloppe between resampling on the common mesh and copying the
        /// input sections unchanged.
        /// </summary>
        private bool RecalculateShiftedDiagrams { get; }
        /// <summary>
        /// Half-width of the window over which each bending moment is taken as an extremum; zero
        /// shrinks the window to the mesh level itself, still folded with the zero start value.
        /// </summary>
        private Length OffsetLength { get; }
        /// <summary>
        /// Upper bound for the spacing of the regular mesh points; the actual spacing is the
        /// top-to-bottom range divided evenly.
        /// </summary>
        private Length MaxCalculationStep { get; }

        /// <summary>
        /// Levels that GetSingularLevels keeps in the mesh when they equal an interior section
        /// level (matched by Contains); entries that match no such section have no effect.
        /// </summary>
        public List<Length> PersonnalizedLevels { get; }

        public List<ICircularPhaseResult> GetCircularPhaseResults()
        {
            // Must run before GetUniqueMesh, which expects these levels sorted from highest to
            // lowest, as GetSingularLevels returns them.
            List<Length> singularLevels = GetSingularLevels(Phases);

            GetTopAndBottomLevel(Phases, out Length topLevel, out Length bottomLevel);

            List<Length> uniqueMesh = GetUniqueMesh(topLevel, bottomLevel, MaxCalculationStep, singularLevels);

            // The mesh is only used when RecalculateShiftedDiagrams is set; the copy path ignores
            // it.
            return GeneratePhaseEnveloppe(Phases, OffsetLength, uniqueMesh);
        }

        /// <summary>
        /// Returns one result per phase, in phase order, carrying that phase's bending mode and
        /// limit state.
        /// </summary>
        private List<ICircularPhaseResult> GeneratePhaseEnveloppe
        (
                List<IPhase> phases
            , Length offsetLength 
            , List<Length> uniqueMesh
        )
        {
            List<ICircularPhaseResult> enveloppePhaseResults = new List<ICircularPhaseResult>();
            // Per-phase cursor: the index of the interval where the last search stopped. Because
            // the mesh descends and sections are ordered top-down, later mesh levels never need an
            // earlier interval, so each phase is scanned about once overall rather than once per
            // level.
            List<int> lowerBoundType = new List<int>();

            for (int i = 0; i < phases.Count; i++)
            {
                enveloppePhaseResults.Add(new OverridablePhaseResult());
                lowerBoundType.Add(0);
            }

            if (RecalculateShiftedDiagrams)
            {
                // Every phase gets exactly one entry per mesh level, so entry i of each phase's
                // LoadResults refers to uniqueMesh[i] in all phases.
                for (int i = 0; i < uniqueMesh.Count; i++)
                {
                    ICircularLoadSectionResult loadSections = new OverridableLoadResults();
                    Length currentUniqueMeshLevel = uniqueMesh[i];

                    for (int j = 0; j < phases.Count; j++)
                    {
                        IPhase inputPhase = phases[j];
                        // When no interval of this phase contains the level, for example above its
                        // top or below its bottom section, this empty result with no Loads set is
                        // still added, keeping the entries aligned with the mesh.
                        loadSections = new OverridableLoadResults();

                        // Intervals run from section k (higher) to k + 1 (lower); a phase with
                        // fewer than two sections has none, so it only gets empty entries.
                        for (int k = lowerBoundType[j]; k < inputPhase.CircularLoadsSection.Count - 1; k++)
                        {
                            // Written before the test, so after a failed scan the cursor sits on
                            // the last interval tried and the next level resumes there.
                            lowerBoundType[j] = k;

                            ICircularLoadsSection lowerCircularLoadsSection = inputPhase.CircularLoadsSection[k];
                            // Both ends are inclusive. A level equal to a section level matches
                            // the first interval found from the cursor: with sections at 10, 8 and
                            // 6 m, a mesh level of 8 m matches interval 0 (10 to 8).
                            if (inputPhase.CircularLoadsSection[k + 1].Level <= currentUniqueMeshLevel &&
                                currentUniqueMeshLevel <= lowerCircularLoadsSection.Level) 
                            {
                                loadSections = GetCircularLoadSectionsByInterpolation(
                                        currentUniqueMeshLevel
                                    , inputPhase.CircularLoadsSection
                                    , k
                                    , offsetLength);

                                break;
                            }
                        }

                        enveloppePhaseResults[j].LoadResults.Add(loadSections);
                        // Set again on every mesh level, though the values do not change for the
                        // phase; with an empty mesh they are never set on this path.
                        enveloppePhaseResults[j].BendingMode = inputPhase.BendingMode;
                        enveloppePhaseResults[j].LimitState = inputPhase.LimitState;
                    }
                }
            }
            else
            {
                // Copy path: each phase keeps its own section count and levels, so entries are not
                // aligned across phases.
                for (int i = 0; i < phases.Count; i++)
                {
                    IPhase inputPhase = phases[i];

                    enveloppePhaseResults[i].BendingMode = inputPhase.BendingMode;
                    enveloppePhaseResults[i].LimitState = inputPhase.LimitState;

                    for (int j = 0; j < inputPhase.CircularLoadsSection.Count; j++)
                    {
                        ICircularLoadsSection inputCircularLoadsSection = inputPhase.CircularLoadsSection[j];
                        ICircularLoadSectionResult loadSections =
                            GetCircularLoadSectionDirectlyFromInputPhase(inputCircularLoadsSection);

                        enveloppePhaseResults[i].LoadResults.Add(loadSections);
                    }
                }
            }

            return enveloppePhaseResults;
        }

        /// <summary>
        /// Takes the input section's level, ULS torsor and SLS torsor unchanged, wrapped in a new
        /// result.
        /// </summary>
        private ICircularLoadSectionResult GetCircularLoadSectionDirectlyFromInputPhase
        (
            ICircularLoadsSection inputCircularLoadsSection
        )
        {
            return new OverridableLoadResults()
            {
                Loads = new NotOverridableLoadResults
                    {
                        Level = inputCircularLoadsSection.Level,
                        UlsTorsor = inputCircularLoadsSection.UlsTorsor,
                        SlsTorsor = inputCircularLoadsSection.SlsTorsor,
                    }
            };
        }

        /// <summary>
        /// Builds a section at the mesh level whose ULS and SLS torsors come from the same routine,
        /// differing only in the selector that picks the torsor from a section; the index names the
        /// interval from section k to k + 1.
        /// </summary>
        private ICircularLoadSectionResult GetCircularLoadSectionsByInterpolation
        (
                Length currentUniqueMeshLevel
            , List<ICircularLoadsSection> circularLoadsSection
            , int upperCircularLoadSectionIndex
            , Length offsetLength 
        )
        {
            Func<ICircularLoadsSection, ICircularTorsor> getUlsTorsor = x => x.UlsTorsor;
            Func<ICircularLoadsSection, ICircularTorsor> getSlsTorsor = x => x.SlsTorsor;

            return new OverridableLoadResults()
            {
                Loads = new NotOverridableLoadResults
                {
                    Level = currentUniqueMeshLevel,
                    UlsTorsor = GetCircularTorsorByInterpolation(
                            currentUniqueMeshLevel
                        , circularLoadsSection
                        , upperCircularLoadSectionIndex
                        , getUlsTorsor 
                        , offsetLength),
                    SlsTorsor = GetCircularTorsorByInterpolation(
                            currentUniqueMeshLevel
                        , circularLoadsSection
                        , upperCircularLoadSectionIndex
                        , getSlsTorsor
                        , offsetLength)
                }
            };
        }

        /// <summary>
        /// Forces N, Vx and Vy are read off the straight line between the two sections, while each
        /// of the four bending moments comes from GetOffsetBending over the offset window.
        /// </summary>
        private ICircularTorsor GetCircularTorsorByInterpolation
        (
                Length currentUniqueMeshLevel
            , List<ICircularLoadsSection> circularLoadsSection 
            , int upperCircularLoadSectionIndex
            , Func<ICircularLoadsSection, ICircularTorsor> targetTorsor 
            , Length offsetLength
        )
        {
            ICircularLoadsSection lowerCircularLoadsSection = circularLoadsSection[upperCircularLoadSectionIndex];
            ICircularLoadsSection upperCircularLoadsSection = circularLoadsSection[upperCircularLoadSectionIndex + 1];

            EnumCombinationMxMy combinationMxMy = GetCombinationMxMy(
                currentUniqueMeshLevel
                , circularLoadsSection
                , upperCircularLoadSectionIndex
                , targetTorsor);

            Func<ICircularTorsor, Force> targetN = x => x.N;

            Func<ICircularTorsor, Torque> targetMxPos = x => x.MxPos;
            Func<ICircularTorsor, Torque> targetMxNeg = x => x.MxNeg;
            Func<ICircularTorsor, Torque> targetMyPos = x => x.MyPos;
            Func<ICircularTorsor, Torque> targetMyNeg = x => x.MyNeg;

            Func<ICircularTorsor, Force> targetVx = x => x.Vx;
            Func<ICircularTorsor, Force> targetVy = x => x.Vy;

            Force N = Force.Zero;

            Torque MxPos = Torque.Zero;

            Torque MxNeg = Torque.Zero;
            
            Torque MyPos = Torque.Zero;

            Torque MyNeg = Torque.Zero;

            // The sections are passed in the opposite order to the parameter names; the line
            // through two points does not depend on their order, so the value is the same.
            N = GetForceByInterpolation(
                currentUniqueMeshLevel
                , upperCircularLoadsSection
                , lowerCircularLoadsSection
                , targetTorsor
                , targetN);

            // Positive moments take the maximum over the window and negative ones the minimum,
            // each starting from zero.
            MxPos = GetOffsetBending(
                    currentUniqueMeshLevel
                , circularLoadsSection
                , upperCircularLoadSectionIndex
                , targetTorsor
                , targetMxPos
                , EnumPositiveNegative.Positive
                , offsetLength);

            MxNeg = GetOffsetBending(
                    currentUniqueMeshLevel
                , circularLoadsSection
                , upperCircularLoadSectionIndex
                , targetTorsor
                , targetMxNeg
                , EnumPositiveNegative.Negative
                , offsetLength);

            MyPos = GetOffsetBending(
                    currentUniqueMeshLevel
                , circularLoadsSection
                , upperCircularLoadSectionIndex
                , targetTorsor
                , targetMyPos
                , EnumPositiveNegative.Positive
                , offsetLength);

            MyNeg = GetOffsetBending(
                    currentUniqueMeshLevel
                , circularLoadsSection
                , upperCircularLoadSectionIndex
                , targetTorsor
                , targetMyNeg
                , EnumPositiveNegative.Negative
                , offsetLength);

            Force Vx = GetForceByInterpolation(
                currentUniqueMeshLevel
                , upperCircularLoadsSection
                , lowerCircularLoadsSection
                , targetTorsor
                , targetVx);

            Force Vy = GetForceByInterpolation(
                currentUniqueMeshLevel
                , upperCircularLoadsSection
                , lowerCircularLoadsSection
                , targetTorsor
                , targetVy);

            // Each force is split by sign: zero or positive goes to the Pos field with Neg at
            // zero, negative goes to Neg with Pos at zero. For example, N = -2 MN gives NPos = 0
            // and NNeg = -2 MN. The moments need no split because their Pos and Neg values are
            // already separate.
            return new NotOverridableTorsor()
            {
                N = N,
                NPos = N.Meganewtons >= 0 ? N : Force.Zero,
                NNeg = N.Meganewtons < 0 ? N : Force.Zero,

                MxPos = MxPos,
                MxNeg = MxNeg,
                MyPos = MyPos,
                MyNeg = MyNeg,

                Vx = Vx,
                VxPos = Vx.Meganewtons >= 0 ? Vx : Force.Zero,
                VxNeg = Vx.Meganewtons < 0 ? Vx : Force.Zero,

                Vy = Vy,
                VyPos = Vy.Meganewtons >= 0 ? Vy : Force.Zero,
                VyNeg = Vy.Meganewtons < 0 ? Vy : Force.Zero
            };
        }

        /// <summary>
        /// Interpolates the four moments at the mesh level and returns the first combination whose
        /// signs match, testing MxPos with MyPos, MxPos with MyNeg, MxNeg with MyPos, then MxNeg
        /// with MyNeg. Zero counts as neither sign, so MxPos = 0 together with MxNeg = 0 fails
        /// every test.
        /// </summary>
        private EnumCombinationMxMy GetCombinationMxMy(
                Length currentUniqueMeshLevel
            , List<ICircularLoadsSection> circularLoadsSection 
            , int upperCircularLoadSectionIndex
            , Func<ICircularLoadsSection, ICircularTorsor> targetTorsor )
        {
            ICircularLoadsSection lowerCircularLoadsSection = circularLoadsSection[upperCircularLoadSectionIndex];
            ICircularLoadsSection upperCircularLoadsSection = circularLoadsSection[upperCircularLoadSectionIndex + 1];

            Func<ICircularTorsor, Torque> targetMxPos = x => x.MxPos;
            Func<ICircularTorsor, Torque> targetMxNeg = x => x.MxNeg;
            Func<ICircularTorsor, Torque> targetMyPos = x => x.MyPos;
            Func<ICircularTorsor, Torque> targetMyNeg = x => x.MyNeg;

            Torque interpolMxPos = GetBendingByInterpolation(
                    currentUniqueMeshLevel
                , upperCircularLoadsSection
                , lowerCircularLoadsSection
                , targetTorsor
                , targetMxPos);

            Torque interpolMxNeg = GetBendingByInterpolation(
                    currentUniqueMeshLevel
                , upperCircularLoadsSection
                , lowerCircularLoadsSection
                , targetTorsor
                , targetMxNeg);

            Torque interpolMyPos = GetBendingByInterpolation(
                    currentUniqueMeshLevel
                , upperCircularLoadsSection
                , lowerCircularLoadsSection
                , targetTorsor
                , targetMyPos);

            Torque interpolMyNeg = GetBendingByInterpolation(
                    currentUniqueMeshLevel
                , upperCircularLoadsSection
                , lowerCircularLoadsSection
                , targetTorsor
                , targetMyNeg);

            if (interpolMxPos.MeganewtonMeters > 0
                && interpolMyPos.MeganewtonMeters > 0) 
            {
                return EnumCombinationMxMy.MxPosMyPos;
            }
            if (interpolMxPos.MeganewtonMeters > 0
                && interpolMyNeg.MeganewtonMeters < 0)
            {
                return EnumCombinationMxMy.MxPosMyNeg;
            }
            if (interpolMxNeg.MeganewtonMeters < 0
                && interpolMyPos.MeganewtonMeters > 0)
            {
                return EnumCombinationMxMy.MxNegMyPos;
            }
            if (interpolMxNeg.MeganewtonMeters < 0
                && interpolMyNeg.MeganewtonMeters < 0)
            {
                return EnumCombinationMxMy.MxNegMyNeg;
            }

            // Reached when no pair matches, for example when all four moments are zero.
            return EnumCombinationMxMy.MxPosMyPos;
        }

        /// <summary>
        /// Returns the extremum of one moment over the levels from currentUniqueMeshLevel -
        /// offsetLength to currentUniqueMeshLevel + offsetLength, on the piecewise-linear diagram
        /// through the sections. The value at each window end is interpolated, and each section
        /// lying between the two ends is read directly. The window is clipped at the first and last
        /// sections.
        /// </summary>
        private Torque GetOffsetBending(
                Length currentUniqueMeshLevel
            , List<ICircularLoadsSection> circularLoadsSection 
            , int upperCircularLoadSectionIndex 
            , Func<ICircularLoadsSection, ICircularTorsor> targetTorsor 
            , Func<ICircularTorsor, Torque> targetM 
            , EnumPositiveNegative enumMinMax 
            , Length offsetLength)
        {
            // Starting at zero means a positive moment never ends below zero and a negative one
            // never ends above it.
            Torque offsetBending = Torque.Zero;

            Length minOffsetHeight = currentUniqueMeshLevel + offsetLength;

            // Upper end, walked from interval k toward index 0; each interval that does not
            // contain the end adds its index-i section. Example: sections at 10, 8, 6 and 4 m with
            // MxPos 1, 3, 2 and 5, mesh level 7 m (k = 1), offset 1.5 m. The end at 8.5 m is not
            // in 8 to 6, so section 1 adds 3. It is in 10 to 8, interpolated to 2.5. The maximum
            // so far is 3.
            for (int i = upperCircularLoadSectionIndex; i >= 0; i--)
            {
                ICircularLoadsSection lowerCircularLoadsSection = circularLoadsSection[i];
                ICircularLoadsSection upperCircularLoadsSection = circularLoadsSection[i + 1];

                if (IsInside(minOffsetHeight.Meters,
                        upperCircularLoadsSection.Level.Meters,
                        lowerCircularLoadsSection.Level.Meters))
                {
                    Torque interpolatedTorque = GetBendingByInterpolation(
                        minOffsetHeight,
                        upperCircularLoadsSection,
                        lowerCircularLoadsSection,
                        targetTorsor,
                        targetM);

                    offsetBending = Torque.FromMeganewtonMeters(GetExtremumValue(offsetBending.MeganewtonMeters,
                        interpolatedTorque.MeganewtonMeters,
                        enumMinMax));

                    break;
                }

                // Reached only when the end lies above this interval, so the interval's higher
                // section is inside the window; if the end is above section 0, the loop ends after
                // folding it, without interpolating.
                Torque currentTorque = targetM(targetTorsor(lowerCircularLoadsSection));

                offsetBending = Torque.FromMeganewtonMeters(GetExtremumValue(offsetBending.MeganewtonMeters,
                    currentTorque.MeganewtonMeters,
                    enumMinMax));
            }

            // Lower end of the window, walked toward the bottom section in the same way, but each
            // interval the window end does not reach adds the value of its index-(i + 1) section.
            Length maxOffsetHeight = currentUniqueMeshLevel - offsetLength;

            // Continuing the example, 5.5 m is not in 8 to 6, so section 2 adds 2. It is in 6 to
            // 4, interpolated to 2.75, so the final MxPos is 3.
            for (int i = upperCircularLoadSectionIndex; i < circularLoadsSection.Count - 1; i++)
            {
                ICircularLoadsSection lowerCircularLoadsSection = circularLoadsSection[i];
                ICircularLoadsSection upperCircularLoadsSection = circularLoadsSection[i + 1];

                if (IsInside(maxOffsetHeight.Meters,
                        upperCircularLoadsSection.Level.Meters,
                        lowerCircularLoadsSection.Level.Meters))
                {
                    Torque interpolatedTorque = GetBendingByInterpolation(
                        maxOffsetHeight,
                        upperCircularLoadsSection,
                        lowerCircularLoadsSection,
                        targetTorsor,
                        targetM);

                    offsetBending = Torque.FromMeganewtonMeters(GetExtremumValue(offsetBending.MeganewtonMeters,
                        interpolatedTorque.MeganewtonMeters,
                        enumMinMax));

                    break;
                }

                Torque currentTorque = targetM(targetTorsor(upperCircularLoadsSection));

                offsetBending = Torque.FromMeganewtonMeters(GetExtremumValue(offsetBending.MeganewtonMeters,
                    currentTorque.MeganewtonMeters,
                    enumMinMax));
            }

            return offsetBending;
        }

        /// <summary>
        /// True when targetValue lies between the two bounds, ends included, in either order: the
        /// two differences share a sign or one is zero. For example, 8.5 between 8 and 10 gives
        /// (8.5 - 10) * (8 - 8.5) = 0.75.
        /// </summary>
        private bool IsInside(double targetValue, double lowerValue, double upperValue)
        {
            return (targetValue - upperValue) * (lowerValue - targetValue) >= 0;
        }

        /// <summary>
        /// Positive picks the larger value and Negative the smaller; any other enum value yields
        /// 0.0.
        /// </summary>
        private double GetExtremumValue(
            double a
            , double b
            , EnumPositiveNegative minMax)
        {
            double result = 0.0;

            switch (minMax)
            {
                case EnumPositiveNegative.Positive:
                    result = Math.Max(a, b);
                    break;

                case EnumPositiveNegative.Negative:
                    result = Math.Min(a, b);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Evaluates the straight line through the two sections' moment values at currentLevel, in
        /// meganewton-metres against metres; a level outside the two sections is extrapolated. The
        /// two section levels must differ, since the slope divides by their difference. For
        /// sections at 6 m with 2 and at 4 m with 5: slope = (2 - 5) / (6 - 4) = -1.5 and intercept
        /// = 11, so 5.5 m gives 2.75.
        /// </summary>
        private Torque GetBendingByInterpolation(
                Length currentLevel
            , ICircularLoadsSection lowerCircularLoadsSection
            , ICircularLoadsSection upperCircularLoadsSection
            , Func<ICircularLoadsSection, ICircularTorsor> targetTorsor
            , Func<ICircularTorsor, Torque> targetBending 
            )
        {
            double slope =
                (targetBending(targetTorsor(lowerCircularLoadsSection)).MeganewtonMeters -
                 targetBending(targetTorsor(upperCircularLoadsSection)).MeganewtonMeters)
                /
                (lowerCircularLoadsSection.Level.Meters - upperCircularLoadsSection.Level.Meters);

            double intercept =
                targetBending(targetTorsor(upperCircularLoadsSection)).MeganewtonMeters
                -
                slope * upperCircularLoadsSection.Level.Meters;

            return Torque.FromMeganewtonMeters(slope * currentLevel.Meters + intercept);
        }

        /// <summary>
        /// Same line evaluation as GetBendingByInterpolation, for a force in meganewtons; the two
        /// levels must differ here too.
        /// </summary>
        private Force GetForceByInterpolation(
                Length currentUniqueMeshLevel
            , ICircularLoadsSection lowerCircularLoadsSection
            , ICircularLoadsSection upperCircularLoadsSection
            , Func<ICircularLoadsSection, ICircularTorsor> targetTorsor
            , Func<ICircularTorsor, Force> targetForce 
            )
        {
            double slope =
                (targetForce(targetTorsor(lowerCircularLoadsSection)).Meganewtons -
                 targetForce(targetTorsor(upperCircularLoadsSection)).Meganewtons)
                /
                (lowerCircularLoadsSection.Level.Meters - upperCircularLoadsSection.Level.Meters);

            double intercept =
                targetForce(targetTorsor(upperCircularLoadsSection)).Meganewtons
                -
                slope * upperCircularLoadsSection.Level.Meters;

            return Force.FromMeganewtons(slope * currentUniqueMeshLevel.Meters + intercept);
        }

        /// <summary>
        /// Returns the regular points from topLevel down to bottomLevel with the singular levels
        /// merged in, all in descending order; singularLevels must already be sorted from highest
        /// to lowest. Example: top 10 m, bottom 0 m, step 3 m, singular levels 6 m and 5.0005 m
        /// give 10, 7.5, 6, 5, 2.5, 0. The 6 m level is inserted before 5 m, and 5.0005 m lies
        /// within tolerance of 5 m, so it is dropped.
        /// </summary>
        internal List<Length> GetUniqueMesh
        (
                Length topLevel
            , Length bottomLevel
            , Length maxCalculationStep 
            , List<Length> singularLevels
        )
        {
            List<Length> result = new List<Length>();
            // Tolerance in metres, compared with Meters values below; a singular level closer than
            // this to a regular point is absorbed by that point.
            double tolerance = 0.001;
            Length totalLevelSize = topLevel - bottomLevel;
            // Number of intervals, rounded up so the spacing never exceeds maxCalculationStep; for
            // 10 m and 3 m it is ceil(3.33) = 4, giving a spacing of 2.5 m.
            double meshNumber = Math.Ceiling(totalLevelSize / maxCalculationStep);
            Length meshLevel = totalLevelSize / Convert.ToDouble(meshNumber);
            // One more point than intervals, so the last point lands on bottomLevel.
            double totalMeshCount = meshNumber + 1;
            // Index of the next singular level not yet placed; it only moves forward.
            int jCounter = 0;

            for (int i = 0; i < totalMeshCount; i++)
            {
                Length currentLevel = topLevel - Convert.ToDouble(i) * meshLevel;

                if (jCounter < singularLevels.Count)
                {
                    for (int j = jCounter; j < singularLevels.Count;  j++)
                    {
                        Length singularLevel = singularLevels[j];

                        // Stops at the first singular level that is not more than tolerance above
                        // the current point; the higher ones are inserted first to keep the list
                        // descending.
                        if (tolerance >= singularLevel.Meters - currentLevel.Meters)
                            break;

                        result.Add(singularLevel);
                        jCounter++;
                    }
                }

                result.Add(currentLevel);

                // A singular level within tolerance on either side of the point is skipped,
                // because the point itself already stands for it.
                if (jCounter < singularLevels.Count)
                {
                    if (Math.Abs(currentLevel.Meters - singularLevels[jCounter].Meters) < tolerance)
                        jCounter++;
                }
            }

            return result;
        }

        /// <summary>
        /// The top is the highest first section and the bottom is the lowest last section across
        /// all phases. Each phase must hold at least one section. With no phases, the results stay
        /// at the extreme doubles (UnitsNet 5 takes no infinity).
        /// </summary>
        internal void GetTopAndBottomLevel(
            List<IPhase> phases
            , out Length topLevel
            , out Length bottomLevel)
        {
            topLevel = Length.FromMeters(double.MinValue);
            bottomLevel = Length.FromMeters(double.MaxValue);

            foreach (var phase in phases)
            {
                // Reads index 0 as the phase's top and the last entry as its bottom, the same
                // top-down order the envelope search expects.
                topLevel = Length.FromMeters(Math.Max(topLevel.Meters, phase.CircularLoadsSection[0].Level.Meters));
                bottomLevel = Length.FromMeters(Math.Min(bottomLevel.Meters,
                    phase.CircularLoadsSection.Last().Level.Meters));
            }
        }

        /// <summary>
        /// Collects the levels of interior sections, neither first nor last, that must appear in
        /// the mesh, without duplicates and sorted from highest to lowest. A phase with fewer than
        /// three sections adds nothing.
        /// </summary>
        internal List<Length> GetSingularLevels(List<IPhase> phases)
        {
            List<Length> result = new List<Length>();

            for (int i = 0; i < phases.Count; i++)
            {
                IPhase phase = phases[i];

                for (int j = 1; j < phase.CircularLoadsSection.Count - 1; j++)
                {
                    ICircularLoadsSection centralLoadsSection = phase.CircularLoadsSection[j];

                    // A personalized level counts only when it equals a section level; it is added
                    // once and needs no derivative test.
                    if (PersonnalizedLevels.Contains(centralLoadsSection.Level))
                    {
                        if (!result.Contains(centralLoadsSection.Level))
                            result.Add(centralLoadsSection.Level);

                        continue;
                    }

                    // Already found through another phase or section, so the tests are skipped.
                    if (result.Contains(centralLoadsSection.Level))
                        continue;

                    ICircularLoadsSection previousLoadsection = phase.CircularLoadsSection[j - 1];
                    ICircularLoadsSection nextLoadsection = phase.CircularLoadsSection[j + 1];

                    // The ULS torsor is tested first. SLS is tested only when ULS shows no turning
                    // point, and either one is enough.
                    if (CheckFirstDerivate(
                            previousLoadsection.UlsTorsor
                            , centralLoadsSection.UlsTorsor
                            , nextLoadsection.UlsTorsor 
                        ))
                    {
                        result.Add(centralLoadsSection.Level);
                        continue;
                    }

                    if (CheckFirstDerivate(
                            previousLoadsection.SlsTorsor
                            , centralLoadsSection.SlsTorsor
                            , nextLoadsection.SlsTorsor
                        ))
                    {
                        result.Add(centralLoadsSection.Level);
                    }
                }
            }

            // Sorted descending so GetUniqueMesh can merge the list in one pass from the top.
            return result
                .OrderByDescending(n => n.Meters)
                .ToList();
        }

        /// <summary>
        /// True when any of N, MxPos, MxNeg, MyPos, MyNeg, Vx or Vy has a turning point at the
        /// current section; the split force fields are not tested, and the checks stop at the first
        /// hit.
        /// </summary>
        private bool CheckFirstDerivate(
                ICircularTorsor previousTorsor
            , ICircularTorsor currentTorsor
            , ICircularTorsor nextTorsor
            ) 
        {
            if (IsTheFirstDerivateChangesSign(
                    previousTorsor.N.Meganewtons
                    , currentTorsor.N.Meganewtons
                    , nextTorsor.N.Meganewtons)
                )
            {
                return true;
            }
            if (IsTheFirstDerivateChangesSign(
                     previousTorsor.MxPos.MeganewtonMeters
                    , currentTorsor.MxPos.MeganewtonMeters
                    , nextTorsor.MxPos.MeganewtonMeters)
                )
            {
                return true;
            }
            if (IsTheFirstDerivateChangesSign(
                    previousTorsor.MxNeg.MeganewtonMeters
                    , currentTorsor.MxNeg.MeganewtonMeters
                    , nextTorsor.MxNeg.MeganewtonMeters)
                )
            {
                return true;
            }
            if (IsTheFirstDerivateChangesSign(
                    previousTorsor.MyPos.MeganewtonMeters
                    , currentTorsor.MyPos.MeganewtonMeters
                    , nextTorsor.MyPos.MeganewtonMeters)
                )
            {
                return true;
            }
            if (IsTheFirstDerivateChangesSign(
                    previousTorsor.MyNeg.MeganewtonMeters
                    , currentTorsor.MyNeg.MeganewtonMeters
                    , nextTorsor.MyNeg.MeganewtonMeters)
                )
            {
                return true;
            }
            if (IsTheFirstDerivateChangesSign(
                    previousTorsor.Vx.Meganewtons
                    , currentTorsor.Vx.Meganewtons
                    , nextTorsor.Vx.Meganewtons)
                )
            {
                return true;
            }
            if (IsTheFirstDerivateChangesSign(
                    previousTorsor.Vy.Meganewtons
                    , currentTorsor.Vy.Meganewtons
                    , nextTorsor.Vy.Meganewtons)
                )
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True when the value strictly rises then falls, or falls then rises, across the three
        /// sections: 1, 3, 2 gives (3 - 1) * (2 - 3) = -2, a turning point. A flat step gives a
        /// zero product, so 1, 3, 3 is not counted.
        /// </summary>
        private bool IsTheFirstDerivateChangesSign(
                double previousValue
            , double currentValue
            , double nextValue
            ) 
        {
            return (currentValue - previousValue) * (nextValue - currentValue) < 0;
        }
    }
}
