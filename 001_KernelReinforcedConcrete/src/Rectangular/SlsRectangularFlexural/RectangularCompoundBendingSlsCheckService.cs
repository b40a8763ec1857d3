/*
 * Finds serviceability stresses in a reinforced section under axial load and bending, with heights
 * measured up from the bottom face and concrete counted only where stress is positive. GetResults
 * fixes the load, the steel heights and the homogenized steel sums, and it returns zero results
 * early for a negligible moment or, in check mode, for missing steel. Otherwise
 * ReachEquilibriumByIteration calls the equilibrium service again and again, feeding back the
 * latest bottom stress and slope so the compressed zone settles, for at most 100 passes. The final
 * stresses are mapped to the bending sign and classified.
 */
using System;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Checks;
using ScageBusinessLibrary.Results.Checks.Shared;
using ScageBusinessLibrary.Shared;

namespace KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural
{
    public class RectangularCompoundBendingSlsCheckService
    {
        #region Constructors

        public RectangularCompoundBendingSlsCheckService(ISectionCalculationParameters designParameters,
            IPolygonSectionGeometry sectionGeometry, ISteelDesign steelDesign, Area asTop, Area asBottom,
            Length distanceBetweenCgdAndBottomLevel)
        {
            _designParameters = designParameters;
            _section = sectionGeometry;
            _steelDesign = steelDesign;
            _asTop = asTop;
            _asBottom = asBottom;
            _distanceBetweenCgdAndBottomLevel = distanceBetweenCgdAndBottomLevel;
        }

        #endregion


        #region Fields

        private readonly ISectionCalculationParameters _designParameters;
        private readonly IPolygonSectionGeometry _section;
        private readonly ISteelDesign _steelDesign;
        private readonly Area _asTop;
        private readonly Area _asBottom;
        private readonly Length _distanceBetweenCgdAndBottomLevel;
        /// <summary>
        /// _n and _m are reset on every GetResults call. _m already includes N times the distance
        /// between the CGD and the bottom level.
        /// </summary>
        private Force _n;
        private Torque _m;
        private Length _zTop;
        private Length _zBottom;
        /// <summary>
        /// The homogenized steel area, first moment and second moment about the bottom face, each
        /// scaled by AlphaE. They are set once per GetResults call and reused by every equilibrium
        /// pass.
        /// </summary>
        private Area _sa;
        private double _ma;
        private double _ia;
        /// <summary>
        /// The zone limits from the latest pass; the concrete between x1 and x2 is the part counted
        /// as compressed.
        /// </summary>
        private Length _x1New;
        private Length _x2New;
        private Length _compressedHeightNotCracked;
        private readonly Length _tolX = Length.FromMeters(0.001);

        #endregion


        #region Methods

        public ISectionCheckResultsSlsFlexural GetResults(EnumBendingSign bendingSign, EnumCalculationType calculationType)
        {
            _n = CalculateSlsN();
            // _n must already be set, because the SLS moment adds N times the CGD-to-bottom
            // distance.
            _m = CalculateSlsM(bendingSign);
            _zTop = CalculateZTop();
            _zBottom = CalculateZBottom();

            // Design mode takes this short cut only for a near-zero moment. Check mode also takes
            // it when both steel areas are at most 1e-6 m², so a section without steel is never
            // iterated.
            if ((calculationType == EnumCalculationType.Design && Math.Abs(_m.MeganewtonMeters) < Constants.ToleranceDouble) ||
                (calculationType == EnumCalculationType.Check && (Math.Abs(_m.MeganewtonMeters) < Constants.ToleranceDouble ||
                                                                  _asTop.SquareMeters <= 0.000001 && _asBottom.SquareMeters <= 0.000001)))
            {
                return GetNullResults();
            }

            // Sa, Ma and Ia use _zTop and _zBottom, so they must come after those assignments.
            _sa = CalculateSa();
            _ma = CalculateMa();
            _ia = CalculateIa();
            return ReachEquilibriumByIteration(bendingSign);
        }

        private ISectionCheckResultsSlsFlexural GetNullResults()
        {
            // A negligible load gives zero stresses, zero slope, an uncracked status and a neutral
            // axis at mid-thickness.
            var results = new SectionCheckResultsSlsFlexural
            {
                CompressedHeightNotCracked = Length.Zero,
                ConcreteBottomStress = Pressure.Zero,
                ConcreteTopStress = Pressure.Zero,
                NeutralAxisPosition = _section.Thickness / 2,
                SectionStatus = EnumCrackSectionStatus.Uncracked,
                SigmaC = Pressure.Zero,
                SigmaS1 = Pressure.Zero,
                SigmaS2 = Pressure.Zero,
                SlopeStressDiagram = 0,
                SteelBottomStress = Pressure.Zero,
                SteelTopStress = Pressure.Zero
            };
            return results;
        }

        private ISectionCheckResultsSlsFlexural ReachEquilibriumByIteration(EnumBendingSign bendingSign)
        {
            //variaveis da tensão na seção de concreto da parte inferior, passado e atual
            var pActual = Pressure.Zero;
            // pActual and pLast trail the computed bottom stress. During pass i, pActual holds the
            // value from pass i-1 and pLast the value from pass i-2.
            var pLast = Pressure.Zero;
            var concreteBottomStress = Pressure.Zero;
            var concreteTopStress = Pressure.Zero;

            //variaveis de diagonal da tensão de concreto da parte inferior, passado e atual
            var stressDiagramLast = 0.0;
            // Zero bottom stress and zero slope make the first pass count the whole depth as
            // compressed concrete.
            var stressDiagram = 0.0;

            ICompoundBendingSlsEquilibriumResults results = null;

            var iterationCount = 0;
            const int maxIteration = 100;
            var shouldIterate = true;

            //Define valores iniciais da altura comprimida 
            var x1Actual = Length.Zero;
            // These starting values are overwritten at the end of the first pass before they are
            // ever compared, because the convergence test is skipped while iterationCount is 1.
            var x2Actual = _section.Thickness;

            do
            {
                iterationCount++;

                //atualiza o valores passados  
                pLast = pActual;
                pActual = concreteBottomStress;

                //calcula tensões de equilíbrio 
                var equilibriumService = new RectangularCompoundBendingSlsEquilibriumService(_sa, _ma, _ia,
                    _section, concreteBottomStress, stressDiagram,
                    _n, _m);
                // Each pass uses the previous pass's bottom stress and slope to fix the compressed
                // zone; the returned X1 and X2 are that zone.
                results = equilibriumService.GetSlsEquilibrium();

                //guarda o valor calculado para possivel reatribuição a sector
                concreteBottomStress = results.ConcreteBottomStress;
                var concretePartBottomStress = results.ConcreteBottomStress;
                // The top stress follows from the linear diagram. Example: -2 MPa at the bottom
                // with a slope of 20 MPa/m over 0.5 m gives 8 MPa at the top.
                concreteTopStress = Pressure.FromMegapascals(concretePartBottomStress.Megapascals + results.SlopeStressDiagram * _section.Thickness.Meters);

                //atualiza o valores passados
                stressDiagramLast = stressDiagram;
                stressDiagram = results.SlopeStressDiagram;
                _x1New = results.X1;
                _x2New = results.X2;
                _compressedHeightNotCracked = _x2New - _x1New;

                //verifica a tolerância do valores de xActual e xLast verifica se o range de variação de x é menor que 1% para garantir quando fletido com sigmaconcreto =0 (esse sigmaconcreto pode variar)
                if (iterationCount > 1)
                {
                    // With a positive slope the compressed zone starts at x1, so x1 is tracked;
                    // otherwise it ends at x2, so x2 is tracked. The stress term compares the new
                    // stress with pLast, the value from two passes back.
                    shouldIterate = stressDiagram > 0
                        ? Math.Abs(_x1New.Meters - x1Actual.Meters) > _tolX.Meters || Math.Abs(stressDiagram - stressDiagramLast) > 0.001 ||
                          Math.Abs(pLast.Megapascals - concreteBottomStress.Megapascals) > 0.01
                        : Math.Abs(_x2New.Meters - x2Actual.Meters) > _tolX.Meters || Math.Abs(stressDiagram - stressDiagramLast) > 0.001 ||
                          Math.Abs(pLast.Megapascals - concreteBottomStress.Megapascals) > 0.01;
                }

                //atualiza os valores passados para a próxima iteração
                x1Actual = _x1New;
                x2Actual = _x2New;
            } while (iterationCount < maxIteration & shouldIterate);

            // Each steel stress is AlphaE times the concrete stress at the bar height. It uses
            // pActual, the bottom stress fed into the final pass, together with the final slope. A
            // layer with exactly zero area gets zero. NeutralAxisPosition takes x1 unless x1 is
            // zero, in which case it takes x2.
            var sectionCheck = new SectionCheckResultsSlsFlexural
            {
                ConcreteBottomStress = concreteBottomStress,
                ConcreteTopStress = concreteTopStress,
                SlopeStressDiagram = stressDiagram,
                SteelBottomStress = _asBottom.SquareMeters == 0 ? Pressure.Zero : Pressure.FromMegapascals(_steelDesign.AlphaE * (pActual.Megapascals + stressDiagram * _zBottom.Meters)),
                SteelTopStress = _asTop.SquareMeters == 0 ? Pressure.Zero : Pressure.FromMegapascals(_steelDesign.AlphaE * (pActual.Megapascals + stressDiagram * _zTop.Meters)),
                CompressedHeightNotCracked = _compressedHeightNotCracked,
                TractionHeight = _section.Thickness - _compressedHeightNotCracked,
                NeutralAxisPosition = x1Actual.Meters != 0 ? _x1New : _x2New,

                U = results.U,
                W = results.W,
                T = results.T
            };
            // For positive bending SigmaS1 is the bottom steel and SigmaS2 the top steel;
            // otherwise the two swap. SigmaC is the top concrete stress for positive bending and
            // the bottom one otherwise, with negative values clipped to zero.
            sectionCheck.SigmaS1 = bendingSign != EnumBendingSign.Positive ? Pressure.FromMegapascals(Math.Abs(sectionCheck.SteelTopStress.Megapascals)) : Pressure.FromMegapascals(Math.Abs(sectionCheck.SteelBottomStress.Megapascals));
            sectionCheck.SigmaS2 = bendingSign != EnumBendingSign.Positive ? Pressure.FromMegapascals(Math.Abs(sectionCheck.SteelBottomStress.Megapascals)) : Pressure.FromMegapascals(Math.Abs(sectionCheck.SteelTopStress.Megapascals));
            sectionCheck.SigmaC = bendingSign != EnumBendingSign.Positive ? Pressure.FromMegapascals(Math.Max(0, sectionCheck.ConcreteBottomStress.Megapascals)) : Pressure.FromMegapascals(Math.Max(0, sectionCheck.ConcreteTopStress.Megapascals));
            sectionCheck.BendingStatus = GetSlsBendingStatus(sectionCheck);
            return sectionCheck;
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. Example: top 5 MPa and bottom
        /// 12 MPa pass the first three checks without a match, fail bottom ≤ top, and return the
        /// top-larger status. Top -3 and bottom -8 match nothing.
        /// </summary>
        private EnumCompoundBendingStatus GetSlsBendingStatus(ICompoundBendingSlsEquilibriumResults results)
        {
            // Equal steel stresses end the checks here only when the bottom concrete stress is
            // exactly zero; otherwise the later checks decide.
            if (Math.Abs(results.SteelBottomStress.Megapascals - results.SteelTopStress.Megapascals) < Constants.ToleranceDouble)
            {
                if (results.ConcreteBottomStress.Megapascals == 0)
                    return EnumCompoundBendingStatus.UncompressedAndUntractionedDueToShear;
            }

            if (results.SteelTopStress.Megapascals >= 0)
            {
                if (results.SteelBottomStress.Megapascals < 0)
                    return EnumCompoundBendingStatus.UncompressedDueToShear;
            }

            if (results.SteelTopStress.Megapascals < 0)
            {
                if (results.SteelBottomStress.Megapascals > 0)
                    return EnumCompoundBendingStatus.UntractionedDueToShear;
            }

            if (results.SteelTopStress.Megapascals > 0)
            {
                if (results.SteelBottomStress.Megapascals > 0)
                    // Equal stresses of one sign (a uniform compression) belong here too, not to the
                    // fall-through, which the crack check reads as both layers pulled.
                    if (results.SteelBottomStress.Megapascals <= results.SteelTopStress.Megapascals)
                        return EnumCompoundBendingStatus.FullyTractionedSteelBottomLargerButGreaterZeroDueToShear;
            }

            if (results.SteelTopStress.Megapascals > 0)
            {
                if (results.SteelBottomStress.Megapascals > 0)
                    if (results.SteelTopStress.Megapascals < results.SteelBottomStress.Megapascals)
                        return EnumCompoundBendingStatus.FullyTractionedSteelTopLargerButGreaterZeroDueToShear;
            }

            // This is reached when both steel stresses are negative, when the top is negative and
            // the bottom is zero, or when both are zero with a nonzero bottom concrete stress.
            return EnumCompoundBendingStatus.SectionFullyCompressed;
        }

        #endregion


        #region Private Methods

        private Length CalculateZBottom()
        {
            return _designParameters.SteelPositionModule1.Dbottom;
        }

        private Length CalculateZTop()
        {
            // The top bars sit Dtop below the top face. Example: 0.5 m less 0.05 m gives a height
            // of 0.45 m.
            return _section.Thickness - _designParameters.SteelPositionModule1.Dtop;
        }

        private double CalculateMa()
        {
            // Example: AlphaE 15, bottom 0.001 m² at 0.05 m and top 0.0005 m² at 0.45 m give 15 ×
            // 0.000275 = 0.004125.
            return _steelDesign.AlphaE * (_asBottom.SquareMeters * _zBottom.Meters + _asTop.SquareMeters * _zTop.Meters);
        }

        private double CalculateIa()
        {
            // The same example gives 15 × (0.001 × 0.0025 + 0.0005 × 0.2025) = 0.00155625.
            return _steelDesign.AlphaE *
                   (_asBottom.SquareMeters * Math.Pow(_zBottom.Meters, 2) +
                    _asTop.SquareMeters * Math.Pow(_zTop.Meters, 2));
        }

        private Area CalculateSa()
        {
            // The same example gives 15 × 0.0015 = 0.0225 m².
            return _steelDesign.AlphaE * (_asBottom + _asTop);
        }

        private Torque CalculateSlsM(EnumBendingSign bendingSign)
        {
            // Example: MPos 0.05 MN·m with N 0.2 MN and a CGD-to-bottom distance of 0.25 m gives
            // 0.05 + 0.05 = 0.10 MN·m.
            return Torque.FromMeganewtonMeters(
                (bendingSign == EnumBendingSign.Positive
                    ? _designParameters.LoadSection.Sls.MPos.MeganewtonMeters
                    : _designParameters.LoadSection.Sls.MNeg.MeganewtonMeters) +
                _n.Meganewtons * _distanceBetweenCgdAndBottomLevel.Meters);
        }

        private Force CalculateSlsN()
        {
            return _designParameters.LoadSection.Sls.N;
        }

        #endregion
    }
}
