using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Results.Circular;
using UnitsNet;

using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Shared;

namespace KernelScage.Circular;

/// <summary>
/// Represents a calculator for module 1 circular preliminary design calculations.
/// </summary>
public class CircularPreliminaryDesignCalculator
{
    /// <summary>
    /// Gets the calculation results for module 1 circular preliminary design.
    /// </summary>
    /// <param name="input">The input module 1 circular preliminary design.</param>
    /// <returns>The module 1 circular preliminary design results.</returns>
    public IModule1CircularPreliminaryDesignResults GetResults(IModule1CircularPreliminaryDesignInput input)
    {
        var result = new Module1CircularPreliminaryDesignResults();
        
        var calculatorInteractionDiagram = new CircularInteractionDiagramGenerator();
        var inputInteractionDiagram = GetInputInteractionDiagram(input);
        var diameterAnalysisResultItems = calculatorInteractionDiagram.GetDiameterAnalysisResults(inputInteractionDiagram);
    
        result.PileAnalysisResultItems = GetPileAnalysisResultItems(input.CircularTorsorItems, diameterAnalysisResultItems, input.WallMaterial, input.ResearchParameters, input.ResearchParameters.SteelPositionFromEdge);
        
        return result;
    }

    /// <summary>
    /// Gets the input interaction diagram for a module 1 circular preliminary design.
    /// </summary>
    /// <param name="input">The module 1 circular preliminary design input.</param>
    /// <returns>The module 1 circular interaction diagram input.</returns>
    private IModule1CircularInteractionDiagramInput GetInputInteractionDiagram(IModule1CircularPreliminaryDesignInput input)
    {
        return new Module1CircularInteractionDiagramInput()
        {
            WallMaterial = input.WallMaterial,
            ResearchParameters = new InteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters()
            {
                DiameterItems = input.ResearchParameters.DiameterItems,
                MaximumLongitudinalSteelRatioType = input.ResearchParameters.MaximumLongitudinalSteelRatioType,
                MaxRatio = input.ResearchParameters.LongitudinalRatioSteelMax,
                MinimumLongitudinalSteelRatioType = input.ResearchParameters.MinimumLongitudinalSteelRatioType,
                MinRatio = input.ResearchParameters.LongitudinalRatioSteelMin,
                RatioSteelNumberOfValues = input.ResearchParameters.RatioSteelNumberOfValues,
                SteelPositionFromEdge = input.ResearchParameters.SteelPositionFromEdge,
                SteelSlsAllowedStress = input.ResearchParameters.SteelSlsAllowedStress,
            }
        };
    }

    /// <summary>
    /// Gets the pile analysis result items for circular pile preliminary design.
    /// </summary>
    /// <param name="circularTorsorPreliminaryDesignItems">The circular torsor preliminary design items.</param>
    /// <param name="diameterAnalysisResultItems">The diameter analysis result items.</param>
    /// <param name="wallMaterial">The wall material.</param>
    /// <param name="researchParameters">The circular preliminary design research parameters.</param>
    /// <param name="steelPositionFromEdge">The steel position from the edge.</param>
    /// <returns>The list of circular preliminary design pile analysis results.</returns>
    private List<ICircularPreliminaryDesignPileAnalysisResults> GetPileAnalysisResultItems(List<ICircularTorsorPreliminaryDesign> circularTorsorPreliminaryDesignItems, List<ICircularPreliminaryDesignDiameterAnalysisResults> diameterAnalysisResultItems, ScageBusinessLibrary.Wall.IWallMaterial wallMaterial, ICircularPreliminaryDesignResearchParameters researchParameters, Length steelPositionFromEdge)
    {
        var pileAnalysisResultItems = new List<ICircularPreliminaryDesignPileAnalysisResults>();

        if (circularTorsorPreliminaryDesignItems.Count == 0) return pileAnalysisResultItems;

        for (int i = 0; i < circularTorsorPreliminaryDesignItems.Count; i++)
        {
            ICircularTorsorPreliminaryDesign currentTorsor = circularTorsorPreliminaryDesignItems[i];

            bool isPileExistInTheReportItems = pileAnalysisResultItems
                .Exists(n => n.PileName == currentTorsor.PileName);

            if (!isPileExistInTheReportItems)
            {
                var newPileResults = new CircularPreliminaryDesignPileAnalysisResults()
                {
                    PileName = currentTorsor.PileName
                };
                pileAnalysisResultItems.Add(newPileResults);
            }

            ICircularPreliminaryDesignPileAnalysisResults currentPileResults = pileAnalysisResultItems.Find(n => n.PileName == currentTorsor.PileName)!; // because I test before if this pile analysis result item exist

            // Fill below the current torsor in the current pile results item
            FillTorsorInResults(currentTorsor, currentPileResults);

            // determine the index of the central line current pile results
            var indexX = 0;
            var indexY = 0;
            if (isPileExistInTheReportItems)
            {
                // A pile with no solution from an earlier load case keeps no solution; later cases
                // are still recorded but never searched.
                if (!currentPileResults.IsThereASolution) continue;

                // Resume the search from the diameter and ratio already retained, so a pile's
                // design only grows as more load cases are read; the diagrams are assumed sorted
                // by increasing diameter and ratio.
                indexX = diameterAnalysisResultItems.FindIndex(x => x.Diameter.Meters == currentPileResults.MinimumDiameter.Meters);
                indexY = diameterAnalysisResultItems[indexX].SteelRatioAnalysisResults.FindIndex(x => x.SteelRatio == currentPileResults.LongitudinalMinimumSteelRatio);

                var interactionDiagram = GetInteractionDiagram(currentTorsor, currentPileResults);
                // If the retained diagram already accepts this load case, the pile's current
                // design stands and no new search is needed.
                var isAdmissible = IsThisTorsorAdmissibleForThisInteractionDiagram(currentTorsor, interactionDiagram);
                if (isAdmissible)
                {
                    continue;
                }
            }

            // The ratio index resumes from indexY only for the retained diameter; larger diameters
            // are scanned from their lowest ratio.
            var foundETProcessResult = false;
            for (int id = indexX; id < diameterAnalysisResultItems.Count; id++)
            {
                var currentDiameterAnalysisResultsItem = diameterAnalysisResultItems[id];
                var currentDiameter = currentDiameterAnalysisResultsItem.Diameter;
                
                for (int iy = id == indexX ? indexY : 0; iy < currentDiameterAnalysisResultsItem.SteelRatioAnalysisResults.Count; iy++)
                {
                    ICircularPreliminaryDesignSteelRatioAnalysisResults currentSteelRatioAnalysisResultsItem = currentDiameterAnalysisResultsItem.SteelRatioAnalysisResults[iy];

                    double currentLongitudinalSteelRatio = currentSteelRatioAnalysisResultsItem.SteelRatio;

                    // Skips combinations no larger than the retained design; a smaller diameter is
                    // still tried when its ratio is higher.
                    if (currentDiameter < currentPileResults.MinimumDiameter && currentLongitudinalSteelRatio <= currentPileResults.LongitudinalMinimumSteelRatio) continue;

                    var minimumDiameter = currentPileResults.MinimumDiameter.Meters > 0 ? currentPileResults.MinimumDiameter : Length.Zero;
                    var minimumLongitudinalSteelRatio = currentPileResults.LongitudinalMinimumSteelRatio > 0 ? currentPileResults.LongitudinalMinimumSteelRatio : 0;

                    var interactionDiagram = GetInteractionDiagram(currentTorsor, currentSteelRatioAnalysisResultsItem);
                    var isAdmissible = IsThisTorsorAdmissibleForThisInteractionDiagram(currentTorsor, interactionDiagram);

                    // Accepts a candidate only if the load case fits and it is strictly larger
                    // than the retained design: same diameter with a higher ratio, or a larger
                    // diameter. For a new pile both minima are zero, so the first admissible
                    // candidate wins.
                    foundETProcessResult = isAdmissible && ((currentDiameter.Meters == minimumDiameter.Meters && currentLongitudinalSteelRatio > minimumLongitudinalSteelRatio) || currentDiameter > minimumDiameter);
                    if (foundETProcessResult)
                    {
                        currentPileResults.IsThereASolution = true;
                        currentPileResults.MinimumDiameter = currentDiameter;
                        currentPileResults.LongitudinalMinimumSteelRatio = currentLongitudinalSteelRatio;
                        // Steel area is the ratio times the gross circular area, e.g. ratio 0.01
                        // at 0.8 m gives 0.01 * pi * 0.64 / 4 ≈ 0.00503 m².
                        currentPileResults.LongitudinalMinimumSteelSection = Area.FromSquareMeters(currentLongitudinalSteelRatio * System.Math.PI * System.Math.Pow(currentDiameter.Meters, 2) / 4);

                        currentPileResults.UlsTransientInteractionDiagram = currentSteelRatioAnalysisResultsItem.UlsTransientInteractionDiagram;
                        currentPileResults.UlsAccidentalInteractionDiagram = currentSteelRatioAnalysisResultsItem.UlsAccidentalInteractionDiagram;
                        currentPileResults.UlsSeismicInteractionDiagram = currentSteelRatioAnalysisResultsItem.UlsSeismicInteractionDiagram;
                        currentPileResults.SlsFrequentInteractionDiagram = currentSteelRatioAnalysisResultsItem.SlsFrequentInteractionDiagram;
                        currentPileResults.SlsQuasiPermanentInteractionDiagram = currentSteelRatioAnalysisResultsItem.SlsQuasiPermanentInteractionDiagram;
                        break;
                    }
                }
                if (foundETProcessResult) break;
            }
            
            // When no candidate up to the largest diameter fits, the pile is flagged as having no
            // solution.
            if(!foundETProcessResult)
                currentPileResults.IsThereASolution = false;
        }

        var steelDesignUlsT = new ScageBusinessLibrary.Wall.SteelDesign(wallMaterial.Steel, wallMaterial.PartialFactors[ScageBusinessLibrary.Wall.EnumUlsSituation.Transient].GammaS, wallMaterial.PartialFactors[ScageBusinessLibrary.Wall.EnumUlsSituation.Transient].AlphaE);
        var steelDesignUlsA = new ScageBusinessLibrary.Wall.SteelDesign(wallMaterial.Steel, wallMaterial.PartialFactors[ScageBusinessLibrary.Wall.EnumUlsSituation.Accidental].GammaS, wallMaterial.PartialFactors[ScageBusinessLibrary.Wall.EnumUlsSituation.Accidental].AlphaE);
        var steelDesignUlsS = new ScageBusinessLibrary.Wall.SteelDesign(wallMaterial.Steel, wallMaterial.PartialFactors[ScageBusinessLibrary.Wall.EnumUlsSituation.Seismic].GammaS, wallMaterial.PartialFactors[ScageBusinessLibrary.Wall.EnumUlsSituation.Seismic].AlphaE);

        // Transverse steel is sized only after every load case has been read, because it depends
        // on the final diameter and the worst shear of each ULS situation.
        for (int i = 0; i < pileAnalysisResultItems.Count(); i++)
        {
            var currentPileResults = pileAnalysisResultItems[i];
            if (currentPileResults.IsThereASolution)
            {
                Length minimumDiameter = currentPileResults.MinimumDiameter;
                double cotgTheta = wallMaterial.ConcreteDesignParameters.CotgTheta;

                Area minTransversalSteelSection = GetMinTransversalSteelSection(researchParameters.MinimumTransversalSteelRatioType, researchParameters.TransversalRatioMin, minimumDiameter, wallMaterial.ConcreteDesignParameters, wallMaterial.Steel);

                // The transient ULS shear comes from the list filled for persistent ULS torsors.
                Force vresMaxTransient = GetVresMax(currentPileResults.UlsPersistentResultantTorsorItems);
                Pressure fywdTransient = steelDesignUlsT.Fyd;
                Area transversalSteelSectionTransient = GetTransversalSteelSection(vresMaxTransient, minimumDiameter, steelPositionFromEdge, fywdTransient, cotgTheta);

                Force vresMaxAccidental = GetVresMax(currentPileResults.UlsAccidentalResultantTorsorItems);
                Pressure fywdAccidental = steelDesignUlsA.Fyd;
                Area transversalSteelSectionAccidental = GetTransversalSteelSection(vresMaxAccidental, minimumDiameter, steelPositionFromEdge, fywdAccidental, cotgTheta);

                Force vresMaxSeismic = GetVresMax(currentPileResults.UlsSeismicResultantTorsorItems);
                Pressure fywdSeismic = steelDesignUlsS.Fyd;
                Area transversalSteelSectionSeismic = GetTransversalSteelSection(vresMaxSeismic, minimumDiameter, steelPositionFromEdge, fywdSeismic, cotgTheta);

                // The section retained is the largest of the minimum section and the three ULS
                // shear demands.
                double[] values = { minTransversalSteelSection.SquareMeters, transversalSteelSectionTransient.SquareMeters, transversalSteelSectionAccidental.SquareMeters, transversalSteelSectionSeismic.SquareMeters };

                currentPileResults.TransversalSteelSection = Area.FromSquareMeters(values.Max());
            }
        }
       
        return pileAnalysisResultItems;
    }

    /// <summary>
    /// Minimum transverse section per unit length, with 0.6 times the diameter used as the web
    /// width. For ECDefault: 0.08 * sqrt(fck) / fyk in MPa, e.g. fck 25 and fyk 500 give 0.0008, so
    /// a 1 m pile needs 0.0008 * 0.6 = 0.00048 m² per metre. Any other ratio type gives zero.
    /// </summary>
    private Area GetMinTransversalSteelSection(EnumSteelRatioType minimumTransversalSteelRatioType, double transversalRatioMin, Length pileDiameter, ScageBusinessLibrary.Wall.IConcreteDesignParameters concreteDesignParameters, ScageBusinessLibrary.Wall.ISteel steel)
    {
        Area min = Area.Zero;
        switch (minimumTransversalSteelRatioType)
        {
            case EnumSteelRatioType.NFP94262:
                min = Area.FromSquareMeters(0.08 * System.Math.Sqrt(concreteDesignParameters.FckStar.Value.Megapascals) / steel.Fyk.Megapascals * 0.6 * pileDiameter.Meters);
                break;
            case EnumSteelRatioType.Personalized:
                min = Area.FromSquareMeters(transversalRatioMin * 0.6 * pileDiameter.Meters);
                break;
        }
        return min;
    }

    /// <summary>
    /// Gets the transversal steel section required for a circular pile simulation.
    /// </summary>
    /// <param name="vresMax">The maximum shear force.</param>
    /// <param name="pileDiameter">The diameter of the pile.</param>
    /// <param name="steelPositionFromEdge">The position of the steel from the edge of the pile.</param>
    /// <param name="fywd">The yield strength of the steel.</param>
    /// <param name="cotanTheta">The cotangent of the angle theta.</param>
    /// <returns>The transversal steel section required.</returns>
    private Area GetTransversalSteelSection(Force vresMax, Length pileDiameter, Length steelPositionFromEdge, Pressure fywd, double cotanTheta)
    {
        // Effective depth is the diameter less the steel cover, and the lever arm z is 0.9 d. For
        // example, 1.0 m with 0.07 m cover gives d = 0.93 m and z = 0.837 m.
        var d = pileDiameter - steelPositionFromEdge;
        var z = 0.9 * d;

        // Asw/s = V / (z * fywd * cotθ) in MN, m and MPa, giving m² per metre. With V = 0.5 MN, z
        // = 0.837 m, fywd = 435 MPa and cotθ = 1, this is about 0.00137 m²/m. A zero z, fywd or
        // cotθ divides by zero.
        return Area.FromSquareMeters(vresMax.Meganewtons / (z.Meters * fywd.Megapascals * cotanTheta));
    }
    /// <summary>
    /// Gets the maximum resultant torsor shear force
    /// </summary>
    /// <param name="torsorItems">The applied torsor items.</param>
    /// <returns>The maximum resultant shear force.</returns>
    private Force GetVresMax(List<IAppliedTorsor> torsorItems)
    {
        // Starts at zero, so an empty list or purely negative values give zero shear.
        double result = 0;
        foreach (var torsor in torsorItems)
        {
            result = System.Math.Max(result, torsor.Vres.Meganewtons);
        }
        return Force.FromMeganewtons(result);
    }
    /// <summary>
    /// Determines whether a given torsor is admissible for a given interaction diagram.
    /// </summary>
    /// <param name="currentTorsor">The torsor to be checked.</param>
    /// <param name="currentInteractionDiagram">The interaction diagram for which the admissibility is to be determined.</param>
    /// <returns>True if the torsor is admissible for the interaction diagram; otherwise, false.</returns>
    private bool IsThisTorsorAdmissibleForThisInteractionDiagram(ICircularTorsorPreliminaryDesign currentTorsor, List<IInteractionDiagramSegment> currentInteractionDiagram)
    {
        // A torsor whose axial force lies outside every segment's range is reported as not
        // admissible.
        var isAdmissible = false;
        var isTheAxialForceIsInsideTheInteractionDiagram = false;
        for (int i = 0; i < currentInteractionDiagram.Count; i++)
        {
            var currentSegment = currentInteractionDiagram[i];
            var minN = currentSegment.Points[0].N;
            // Each segment's first and last points are taken as its axial range bounds, so points
            // must be ordered by increasing N.
            var maxN = currentSegment.Points[^1].N;

            if (minN <= currentTorsor.CircularTorsor.N && currentTorsor.CircularTorsor.N <= maxN)
            {
                for (int ip = 0; ip < currentSegment.Points.Count - 1; ip++)
                {
                    var currentN1 = currentSegment.Points[ip].N;
                    var currentN2 = currentSegment.Points[ip + 1].N;
                    // IsInside includes the end points, so an axial force exactly on a point's N
                    // is matched by the first adjacent pair with distinct N values.
                    if (IsInside(currentTorsor.CircularTorsor.N.Meganewtons, currentN1.Meganewtons, currentN2.Meganewtons))
                    {
                        var m1 = currentSegment.Points[ip].M;
                        var m2 = currentSegment.Points[ip + 1].M;
                        var mInteractionDiagram = GetAllowableBendingByInterpolation(currentTorsor.CircularTorsor.N, currentN1, m1, currentN2, m2);
                        var mApplied = GetBendingApplied(currentTorsor.CircularTorsor);
                        
                        isTheAxialForceIsInsideTheInteractionDiagram = true;
                        // The first bracketing pair decides the result; later segments that also
                        // cover this N are not checked.
                        if (mApplied <= mInteractionDiagram)
                        {
                            isAdmissible = true;
                            break;
                        }
                        else
                        {
                            isAdmissible = false;
                            break;
                        }
                    }
                }

                if (isTheAxialForceIsInsideTheInteractionDiagram) break;
            }
        }
        return isAdmissible;
    }

    /// <summary>
    /// Gets the applied bending value from a circular torsor as the resultant of both bending moments.
    /// </summary>
    /// <param name="circularTorsor">The circular torsor.</param>
    /// <returns>The applied bending value.</returns>
    private Torque GetBendingApplied(ICircularTorsor circularTorsor)
    {
        // Takes the positive moment if it is above zero, otherwise the negative moment if it is
        // below zero, otherwise zero. Only the magnitude matters after squaring.
        Torque mxApplied = circularTorsor.MxPos.MeganewtonMeters > 0 ? circularTorsor.MxPos : circularTorsor.MxNeg.MeganewtonMeters < 0 ? circularTorsor.MxNeg : Torque.Zero;
        Torque myApplied = circularTorsor.MyPos.MeganewtonMeters > 0 ? circularTorsor.MyPos : circularTorsor.MyNeg.MeganewtonMeters < 0 ? circularTorsor.MyNeg : Torque.Zero;

        // Resultant of the two moments, e.g. Mx 3 and My 4 MN·m give 5 MN·m, compared with the
        // diagram's allowable moment.
        var mApplied = System.Math.Pow(System.Math.Pow(mxApplied.MeganewtonMeters, 2) + System.Math.Pow(myApplied.MeganewtonMeters, 2), 0.5);

        return Torque.FromMeganewtonMeters(mApplied);
    }

    /// <summary>
    /// Gets the allowable bending by interpolation.
    /// </summary>
    /// <param name="n">The Force.</param>
    /// <param name="n1">The 1st Force.</param>
    /// <param name="m1">The 1st Torque.</param>
    /// <param name="n2">The 2nd Force.</param>
    /// <param name="m2">The 2nd Torque.</param>
    /// <returns>The allowable bending by interpolation.</returns>
    private Torque GetAllowableBendingByInterpolation(Force n, Force n1, Torque m1, Force n2, Torque m2)
    {
        // Linear interpolation of M at n between (n1, m1) and (n2, m2). Equal n1 and n2 divide by
        // zero, which IsInside prevents by rejecting an empty range.
        var a = (m2 - m1) / (n2 - n1);
        var b = m1 - (a * n1);
        
        return a * n + b;
    }
    
    /// <summary>
    /// Determines if a target value is inside the range defined by the lower and upper values.
    /// </summary>
    /// <param name="targetValue">The target value.</param>
    /// <param name="lowerValue">The lower value.</param>
    /// <param name="upperValue">The upper value.</param>
    /// <returns>True if the target value is inside the range, false otherwise.</returns>
    private bool IsInside(double targetValue, double lowerValue, double upperValue)
    {
        // The product is not positive when the target lies between the two bounds, whichever
        // bound is larger; the end points are included, and an empty range is rejected.
        return (targetValue - lowerValue) * (targetValue - upperValue) <= 0 && lowerValue != upperValue;
    }

    /// <summary>
    /// Gets the interaction diagram based on the current torsor and calculation methods.
    /// </summary>
    /// <param name="currentTorsor">The current torsor.</param>
    /// <param name="currentResults">The current results.</param>
    /// <returns>The interaction diagram for the given torsor and calculation methods.</returns>
    private List<IInteractionDiagramSegment> GetInteractionDiagram(ICircularTorsorPreliminaryDesign currentTorsor, IAbstractCircularPreliminaryDesignAnalysisResults currentResults)
    {
        List<IInteractionDiagramSegment> currentInteractionDiagram = new List<IInteractionDiagramSegment>();
        if (currentTorsor.Combination == EnumSlsUls.Uls)
        {
            // Any ULS situation other than transient or accidental uses the seismic diagram.
            switch (currentTorsor.UlsSituation)
            {
                case ScageBusinessLibrary.Wall.EnumUlsSituation.Transient:
                    currentInteractionDiagram = currentResults.UlsTransientInteractionDiagram;
                    break;
                case ScageBusinessLibrary.Wall.EnumUlsSituation.Accidental:
                    currentInteractionDiagram = currentResults.UlsAccidentalInteractionDiagram;
                    break;
                default:
                    currentInteractionDiagram = currentResults.UlsSeismicInteractionDiagram;
                    break;
            }
        }
        else
        {
            // Any SLS situation other than frequent uses the quasi-permanent diagram.
            if (currentTorsor.SlsSituation == ScageBusinessLibrary.Wall.EnumSlsSituation.Frequent)
                currentInteractionDiagram = currentResults.SlsFrequentInteractionDiagram;
            else
                currentInteractionDiagram = currentResults.SlsQuasiPermanentInteractionDiagram;
        }

        return currentInteractionDiagram;
    }

    /// <summary>
    /// Fills the torsor results into the corresponding results list based on the torsor's combination and situation.
    /// </summary>
    /// <param name="currentTorsor">The current torsor object.</param>
    /// <param name="circularPreliminaryDesignPileAnalysisResults">The circular preliminary design pile analysis results object.</param>
    private void FillTorsorInResults(ICircularTorsorPreliminaryDesign currentTorsor, ICircularPreliminaryDesignPileAnalysisResults circularPreliminaryDesignPileAnalysisResults)
    {
        var torsor = GetAppliedTorsor(currentTorsor);
        // A torsor whose situation is not listed is not stored and so plays no part in the shear
        // sizing.
        switch (currentTorsor.Combination)
        {
            case EnumSlsUls.Uls:
                switch (currentTorsor.UlsSituation)
                {
                    case ScageBusinessLibrary.Wall.EnumUlsSituation.Transient:
                        circularPreliminaryDesignPileAnalysisResults.UlsPersistentResultantTorsorItems.Add(torsor);
                        break;
                    case ScageBusinessLibrary.Wall.EnumUlsSituation.Accidental:
                        circularPreliminaryDesignPileAnalysisResults.UlsAccidentalResultantTorsorItems.Add(torsor);
                        break;
                    case ScageBusinessLibrary.Wall.EnumUlsSituation.Seismic:
                        circularPreliminaryDesignPileAnalysisResults.UlsSeismicResultantTorsorItems.Add(torsor);
                        break;
                }

                break;
            case EnumSlsUls.Sls:
                switch (currentTorsor.SlsSituation)
                {
                    case ScageBusinessLibrary.Wall.EnumSlsSituation.Frequent:
                        circularPreliminaryDesignPileAnalysisResults.SlsFrequentResultantTorsorItems.Add(torsor);
                        break;
                    case ScageBusinessLibrary.Wall.EnumSlsSituation.Permanent:
                        circularPreliminaryDesignPileAnalysisResults.SlsQuasiPermanentResultantTorsorItems.Add(torsor);
                        break;
                }

                break;
        }
    }

    /// <summary>
    /// Gets the applied torsor based on the given circular torsor preliminary design.
    /// </summary>
    /// <param name="currentTorsor">The circular torsor preliminary design.</param>
    /// <returns>The applied torsor.</returns>
    private IAppliedTorsor GetAppliedTorsor(ICircularTorsorPreliminaryDesign currentTorsor)
    {
        Torque mxApplied = Torque.Zero, myApplied = Torque.Zero;
        // Picks one moment per axis according to the sign combination; an unlisted combination
        // leaves both moments at zero.
        switch (currentTorsor.CircularTorsor.CombinationMxMy)
        {
            case EnumCombinationMxMy.MxPosMyPos:
                mxApplied = currentTorsor.CircularTorsor.MxPos;
                myApplied = currentTorsor.CircularTorsor.MyPos;
                break;
            case EnumCombinationMxMy.MxPosMyNeg:
                mxApplied = currentTorsor.CircularTorsor.MxPos;
                myApplied = currentTorsor.CircularTorsor.MyNeg;
                break;
            case EnumCombinationMxMy.MxNegMyPos:
                mxApplied = currentTorsor.CircularTorsor.MxNeg;
                myApplied = currentTorsor.CircularTorsor.MyPos;
                break;
            case EnumCombinationMxMy.MxNegMyNeg:
                mxApplied = currentTorsor.CircularTorsor.MxNeg;
                myApplied = currentTorsor.CircularTorsor.MyNeg;
                break;
        }
        var vxApplied = currentTorsor.CircularTorsor.Vx;
        var vyApplied = currentTorsor.CircularTorsor.Vy;
        return new AppliedTorsor(currentTorsor.CircularTorsor.N, mxApplied, myApplied, vxApplied, vyApplied, EnumFlexionMode.ZeroFlexionInX, false, false);
    }
}
