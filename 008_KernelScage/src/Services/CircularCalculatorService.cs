/*
 * Runs the circular section design calculation as a kernel service. The service reads one
 * calculation input from a binary message and produces one section result for each load section in
 * the design parameters. Each result is then written back with a leading count. Geometry, wall
 * material and design parameters are shared by all load sections, so the calculation for one load
 * does not depend on any other load. All reinforcement offered to the calculator comes from the
 * single longitudinal bar and transversal zone in the input.
 */
using KernelReinforcedConcrete.Circular;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.Wall;
using System.IO;
using SydeNo.InterProcessCommunication.Kernel;
using SydeNo.InterProcessCommunication.Kernel.Logging;
using UnitsNet;

namespace KernelScage.Services
{
    public class CircularCalculatorService : KernelService<ICircularDesignCalculationInput, List<ICircularLoadSectionResult>>, ICircularCalculatorService
    {

        public CircularCalculatorService(int portNumber)
            : base(portNumber)
        {
        }

        /// <summary>
        /// Output and input protocol versions are both 1; they change separately from the
        /// rectangular services, which use 2.
        /// </summary>
        public override int OutputProtocolVersion { get { return 1; } }


        public override int InputProtocolVersion { get { return 1; } }
        protected override ICircularDesignCalculationInput GetInputFromMessage(BinaryReader reader)
        {
            return SerializationUtils.DeSerializeCircularDesignCalculationInput(reader);
        }

        /// <summary>
        /// The reader on the other side needs the item count before the items so it knows how many
        /// results to read back.
        /// </summary>
        protected override void WriteResultToOutput(List<ICircularLoadSectionResult> output, BinaryWriter writer)
        {
            writer.Write(output.Count);
            foreach (var item in output)
            {
                SerializationUtils.Serialize(item, true, true, writer);
            }
        }

        public override List<ICircularLoadSectionResult> GetResult(ICircularDesignCalculationInput input)
        {
            return Calculate(input);
        }

        /// <summary>
        /// Loads are handled in input order, so result i belongs to load section i; an empty load
        /// list yields an empty result list.
        /// </summary>
        private List<ICircularLoadSectionResult> Calculate(ICircularDesignCalculationInput input)
        {
            List<ICircularLoadSectionResult> circularResultItems = new List<ICircularLoadSectionResult>();

            foreach (var item in input.CircularDesignParameter.Loads)
            {
                circularResultItems.Add(GetSingleCircularCalculationResults(item, input.Geometry, input.WallMaterial, input.CircularDesignParameter));
            }
            return circularResultItems;
        }

        private ICircularLoadSectionResult GetSingleCircularCalculationResults(ICircularLoadsSection line,
          ICircularSectionGeometry circularGeometry, IWallMaterial wallMaterial, ICircularDesignParameters circularDesignParameter)
        {
            // A fresh calculator is built for every load section from the shared geometry,
            // concrete and steel.
            CircularService circularService = new CircularService(circularGeometry, wallMaterial.Concrete, wallMaterial.Steel);
            var enumUlsSituation = circularDesignParameter.UlsSituation;
            var enumSlsSituation = circularDesignParameter.SlsSituation;
            ICircularTorsor circularTorsorUls = line.UlsTorsor;
            ICircularTorsor circularTorsorSls = line.SlsTorsor;
            var concreteDesignParameters = wallMaterial.ConcreteDesignParameters;
            // The two factors come from different situation tables: alphaE is looked up with the
            // SLS situation and gammaS with the ULS situation.
            double alphaE = wallMaterial.PartialFactors[enumSlsSituation].AlphaE;
            double gammaS = wallMaterial.PartialFactors[enumUlsSituation].GammaS;
            Pressure slsSigma = circularDesignParameter.SlsSigma;
            Length wkMax = circularDesignParameter.WkMax;
            IAvailableCircularReinforcement availableCircularReinforcement = GetAvailableCircularReinforcement(circularDesignParameter.LongitudinalBar, circularDesignParameter.TransversalZone);
            // These switches are the same for every load: the uncracked calculation is skipped,
            // while cracking and both elementary stress calculations are run.
            bool isNotCrackedCalcNeeded = false;
            bool isFissurationCalcNeeded = true;
            bool isElementaryStressCalcNeeded = true;
            bool isReducedElementaryStressCalcNeeded = true;
            // Every load is calculated in combined biaxial bending, with ULS and SLS torsors taken
            // from the same load section.
            return circularService.GetResults(enumUlsSituation, enumSlsSituation, EnumBendingMode.CombinedBiaxialFlexion,
                circularTorsorUls, circularTorsorSls, concreteDesignParameters, alphaE, gammaS,
                availableCircularReinforcement, slsSigma, wkMax, isNotCrackedCalcNeeded,
                isFissurationCalcNeeded, isElementaryStressCalcNeeded,
                isReducedElementaryStressCalcNeeded);
        }

        /// <summary>
        /// Builds the reinforcement set from one bar layout and one transversal zone, offering each
        /// bar at its full section; for example, three bar items give the ratio list [1.0, 1.0,
        /// 1.0].
        /// </summary>
        private IAvailableCircularReinforcement GetAvailableCircularReinforcement(ICircularLongitudinalBar longitudinalBar, ICircularTransversalZone transversalZone)
        {
            List<double> availableSectionRatioItems = new List<double>();
            for (int i = 0; i < longitudinalBar.BarItems.Count; i++)
            {
                availableSectionRatioItems.Add(1.0);
            }

            var availableLongitudinalReinforcement = new AvailableCircularLongitudinalReinforcement()
            {
                CircularLongitudinalBars = new List<ICircularLongitudinalBar> { longitudinalBar },
                AvailableSectionRatio = new List<List<double>>() { availableSectionRatioItems },
            };
            var result = new AvailableCircularReinforcement()
            {
                AvailableCircularLongitudinalReinforcement = availableLongitudinalReinforcement,
                CircularTransversalZone = new List<ICircularTransversalZone> { transversalZone },
            };
            return result;
        }


    }
}
