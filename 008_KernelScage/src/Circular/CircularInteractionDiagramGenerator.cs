/*
 * Builds preliminary-design interaction diagrams for circular sections over a grid of diameters
 * and longitudinal steel ratios. For each diameter in the research parameters, a section is
 * created and its candidate steel ratios come from the cage analyser. For each ratio, three ULS
 * diagrams (transient, accidental, seismic) are produced through the ULS flexural service and the
 * ULS diagram generator. Two SLS diagrams (quasi-permanent, frequent) come from the SLS flexural
 * service. Only the positive diagram of each is kept, and ratio entries are nested inside diameter
 * entries in input order.
 */
using KernelReinforcedConcrete.Circular.Shared;
using KernelReinforcedConcrete.Circular.SlsFlexural;
using KernelReinforcedConcrete.Circular.UlsFlexural;
using Common;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.PreliminaryDesign;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Wall;
using System.Collections.Generic;
using UnitsNet;
using UnitsNet.Units;

namespace KernelScage.Circular
{
    public class CircularInteractionDiagramGenerator
    {
        /// <summary>
        /// Returns one entry per diameter, each holding one entry per steel ratio, so an empty
        /// diameter list gives an empty result list. The same wall material and steel position from
        /// edge are used for every diameter and ratio.
        /// </summary>
        public List<ICircularPreliminaryDesignDiameterAnalysisResults> GetDiameterAnalysisResults(IModule1CircularInteractionDiagramInput input)
        {
            List<ICircularPreliminaryDesignDiameterAnalysisResults> resultsItems = new List<ICircularPreliminaryDesignDiameterAnalysisResults>();

            // The steel position from edge stays fixed for the whole run and is shared by the ULS
            // inputs and the SLS reinforcement description.
            Length centralPosition = input.ResearchParameters.SteelPositionFromEdge;

            for(int i = 0; i < input.ResearchParameters.DiameterItems.Count; i++)
            {
                IDiameter diameter = input.ResearchParameters.DiameterItems[i];

                CircularSection circularSection = new CircularSection(diameter.Value);

                CircularCageAnalyser circularCageAnalyser = new CircularCageAnalyser();
                // The ratio list depends on the section area, so it is recomputed for each
                // diameter; its count and bounds come from the research parameters. A diameter
                // that yields no ratios still gets an entry, with an empty ratio list.
                List<double> steelRatioItems = circularCageAnalyser.GetSteelRatioItems(circularSection.Area, input.ResearchParameters.RatioSteelNumberOfValues, input.ResearchParameters.MaximumLongitudinalSteelRatioType, input.ResearchParameters.MinimumLongitudinalSteelRatioType, input.ResearchParameters.MaxRatio, input.ResearchParameters.MinRatio);

                // Both services are created once per diameter and reused for every ratio and every
                // situation.
                CircularUlsFlexuralService circularUlsFlexuralService = new CircularUlsFlexuralService();
                CircularUlsInteractionDiagramGenerator circularUlsInteractionDiagramGenerator = new CircularUlsInteractionDiagramGenerator();

                CircularPreliminaryDesignDiameterAnalysisResults circularPreliminaryDesignDiameterAnalysisResults = new CircularPreliminaryDesignDiameterAnalysisResults();
                circularPreliminaryDesignDiameterAnalysisResults.Diameter = diameter.Value;
                circularPreliminaryDesignDiameterAnalysisResults.SteelRatioAnalysisResults = new List<ICircularPreliminaryDesignSteelRatioAnalysisResults>();

                for (int j = 0; j < steelRatioItems.Count; j++)
                {
                    double currentSteelRatio = steelRatioItems[j];

                    CircularPreliminaryDesignSteelRatioAnalysisResults circularPreliminaryDesignSteelRatioAnalysisResults = new CircularPreliminaryDesignSteelRatioAnalysisResults()
                    {
                        SteelRatio = currentSteelRatio
                    };

                    // Both SLS calculations share this reinforcement description. Each ULS input
                    // builds its own description from the same position, ratio and diameter.
                    CircularSteelReinforcementDescription centralSteelReinforcement = new CircularSteelReinforcementDescription(centralPosition, currentSteelRatio, diameter.Value);

                    #region Ultimate assumptions
                    // The three ULS situations differ only in the partial factors picked from the
                    // wall material for that situation. Section, steel ratio and reference torsor
                    // are the same in all three.
                    CircularUlsFlexuralInput circularUlsFlexuralInputTransient = GetUlsFlexuralInput(circularSection, centralPosition, input.WallMaterial, EnumUlsSituation.Transient, currentSteelRatio);
                    CircularUlsFlexuralResults circularUlsFlexuralResultsTransient = circularUlsFlexuralService.GetCircularUlsFlexuralResults(circularUlsFlexuralInputTransient);

                    // Only the positive diagram is stored, since the ULS input asks for no
                    // inverted diagrams.
                    circularPreliminaryDesignSteelRatioAnalysisResults.UlsTransientInteractionDiagram = circularUlsInteractionDiagramGenerator.GetUlsInteractionDiagram(circularUlsFlexuralResultsTransient).UlsPositiveInteractionDiagram;
                    
                    CircularUlsFlexuralInput circularUlsFlexuralInputAccidental = GetUlsFlexuralInput(circularSection, centralPosition, input.WallMaterial, EnumUlsSituation.Accidental, currentSteelRatio);
                    CircularUlsFlexuralResults circularUlsFlexuralResultsAccidental = circularUlsFlexuralService.GetCircularUlsFlexuralResults(circularUlsFlexuralInputAccidental);

                    circularPreliminaryDesignSteelRatioAnalysisResults.UlsAccidentalInteractionDiagram = circularUlsInteractionDiagramGenerator.GetUlsInteractionDiagram(circularUlsFlexuralResultsAccidental).UlsPositiveInteractionDiagram;

                    CircularUlsFlexuralInput circularUlsFlexuralInputSeismic = GetUlsFlexuralInput(circularSection, centralPosition, input.WallMaterial, EnumUlsSituation.Seismic, currentSteelRatio);
                    CircularUlsFlexuralResults circularUlsFlexuralResultsSeismic = circularUlsFlexuralService.GetCircularUlsFlexuralResults(circularUlsFlexuralInputSeismic);

                    circularPreliminaryDesignSteelRatioAnalysisResults.UlsSeismicInteractionDiagram = circularUlsInteractionDiagramGenerator.GetUlsInteractionDiagram(circularUlsFlexuralResultsSeismic).UlsPositiveInteractionDiagram;
                    #endregion

                    #region Quasi permanent SLS assumptions
                    double quasiPermanentAlphaE = input.WallMaterial.PartialFactors[EnumSlsSituation.Permanent].AlphaE;
                    // The quasi-permanent steel limit is the allowed SLS steel stress scaled by
                    // 600/1000, that is 0.6 of it; for example, 400 MPa gives 240 MPa.
                    Pressure steelSlsStressMaxQuasiPermanent = input.ResearchParameters.SteelSlsAllowedStress / 1000d * 600d;
                    Pressure concreteSlsStressMaxQuasiPermanent = input.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedQuasiPermanent.Value;

                    // Here the quasi-permanent maximum concrete stress fills both concrete stress
                    // positions and the final flag is false. The frequent case instead passes
                    // separate maximum and mean values and the material's mean-stress flag.
                    IInteractionDiagramSls slsInteractionDiagramQuasiPermanent = new CircularSlsFlexuralService(circularSection, centralSteelReinforcement, quasiPermanentAlphaE, EnumSlsSituation.Permanent, concreteSlsStressMaxQuasiPermanent, concreteSlsStressMaxQuasiPermanent, input.ResearchParameters.SteelSlsAllowedStress, steelSlsStressMaxQuasiPermanent, false).GetInteractionDiagramResultsWithoutIteration();

                    // The single positive SLS segment is wrapped in a one-item list to match the
                    // result property type.
                    circularPreliminaryDesignSteelRatioAnalysisResults.SlsQuasiPermanentInteractionDiagram = new List<IInteractionDiagramSegment>() { slsInteractionDiagramQuasiPermanent.SlsPositiveInteractionDiagram };

                    #endregion

                    #region Frequent SLS assumptions

                    double frequentAlphaE = input.WallMaterial.PartialFactors[EnumSlsSituation.Frequent].AlphaE;
                    // In the frequent case the steel limit is the allowed stress itself, with no
                    // scaling.
                    Pressure steelSlsStressMaxFrequent = input.ResearchParameters.SteelSlsAllowedStress;
                    Pressure concreteSlsStressMaxFrequent = input.WallMaterial.ConcreteDesignParameters.SlsSigmaMaxAllowedFrequent.Value;
                    Pressure concreteSlsStressMeanFrequent = input.WallMaterial.ConcreteDesignParameters.SlsSigmaMeanAllowedFrequent.Value;

                    IInteractionDiagramSls slsInteractionDiagramFrequent = new CircularSlsFlexuralService(circularSection, centralSteelReinforcement, frequentAlphaE, EnumSlsSituation.Frequent, concreteSlsStressMaxFrequent, concreteSlsStressMeanFrequent, input.ResearchParameters.SteelSlsAllowedStress, steelSlsStressMaxFrequent, input.WallMaterial.ConcreteDesignParameters.EnsureMeanStress).GetInteractionDiagramResultsWithoutIteration();

                    circularPreliminaryDesignSteelRatioAnalysisResults.SlsFrequentInteractionDiagram = new List<IInteractionDiagramSegment>() { slsInteractionDiagramFrequent.SlsPositiveInteractionDiagram };

                    #endregion

                    circularPreliminaryDesignDiameterAnalysisResults.SteelRatioAnalysisResults.Add(circularPreliminaryDesignSteelRatioAnalysisResults);
                }

                resultsItems.Add(circularPreliminaryDesignDiameterAnalysisResults);
            }

            return resultsItems;
        }

        /// <summary>
        /// Builds the ULS input for one situation. Gamma S and alpha E are taken from that
        /// situation's partial factors, and a fresh concrete design and reinforcement description
        /// are made on each call. The torsor is always the fixed reference one below.
        /// </summary>
        private CircularUlsFlexuralInput GetUlsFlexuralInput(CircularSection circularSection, Length steelPositionFromEdge, IWallMaterial wallMaterial, EnumUlsSituation ulsSituation, double currentSteelRatio)
        {
            return new CircularUlsFlexuralInput()
            {
                UlsSituation = ulsSituation,
                CircularSection = circularSection,
                ConcreteDesign = new ConcreteDesign(wallMaterial.Concrete, wallMaterial.ConcreteDesignParameters),
                SteelDesign = new SteelDesign(wallMaterial.Steel, wallMaterial.PartialFactors[ulsSituation].GammaS, wallMaterial.PartialFactors[ulsSituation].AlphaE),
                SteelReinforcement = new CircularSteelReinforcementDescription(steelPositionFromEdge, currentSteelRatio, circularSection.Diameter),
                UlsResultantTorsor = GetResultantTorsorAroundX(),
                IncludeInversedDiagrams = false,
            };
        }

        // Torsor => Resultant around x
        // Moment around y => Null
        private AppliedTorsor GetResultantTorsorAroundX()
        {
            // The reference torsor has a 1 MN axial force, 1 MN·m about x, no moment about y, and
            // shear only along y, with the flexion mode set to the x axis. Every situation and
            // ratio uses these same values.
            Force n = Force.FromMeganewtons(1);
            Torque mx = Torque.FromMeganewtonMeters(1);
            Torque my = Torque.FromMeganewtonMeters(0);
            Force vx = Force.FromMeganewtons(0);
            Force vy = Force.FromMeganewtons(1);

            return new AppliedTorsor(n, mx, my, vx, vy, EnumFlexionMode.DesignModeAxisX, false, false);  
        }
    }
}
