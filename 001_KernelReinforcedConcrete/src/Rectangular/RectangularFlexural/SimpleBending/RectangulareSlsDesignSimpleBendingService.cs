/*
 * Computes serviceability reinforcement for a rectangular section under simple bending of one
 * sign, from allowed concrete and steel stresses. The constructor fixes the bending sign and picks
 * the steel stress limit for it. Calculate must run before GetResults: it fills private properties
 * one after another, each step reading values set by earlier ones. Tension and compression areas
 * are worked out along the bending direction and then mapped to the bottom and top faces according
 * to the sign.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.SimpleBending;
using ScageBusinessLibrary.Results.Design.Uls.Flexural.MuAnalysis;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.RectangularFlexural.SimpleBending
{
    public class RectangulareSlsDesignSimpleBendingService
    {
        private readonly ISectionCalculationParameters _designParameters;
        private readonly Pressure _steelSlsStressS1;
        private readonly IPolygonSectionGeometry _sectionGeometry;
        private readonly ISteelDesign _steelDesign;
        private readonly IConcreteDesign _concreteDesignSls;
        private readonly bool _steelStressLimited;
        private readonly IGeometryAnalysis _geometryAnalysis;
        private readonly EnumBendingSign _bendingSign;

        /// <summary>
        /// Sign-dependent inputs that Calculate sets first, so that every later step reads them
        /// already adjusted for the bending sign.
        /// </summary>
        private Torque _slsDrivingBending;
        private Length _dBottomFromTop;
        private Length _dTop;

        public RectangulareSlsDesignSimpleBendingService(ISectionCalculationParameters designParameters,
                                                         IPolygonSectionGeometry sectionGeometry,
                                                         ISteelDesign steelDesign,
                                                         EnumBendingSign bendingSign,
                                                         IConcreteDesign concreteDesignSls,
                                                         bool steelStressLimited,
                                                         IGeometryAnalysis geometryAnalysis)
        {
            _bendingSign = bendingSign;
            _designParameters = designParameters;
            // SlsSigmaLeft is the steel stress limit for positive bending and SlsSigmaRight for
            // any other sign; every steel-limited formula below uses this value.
            _steelSlsStressS1 = _bendingSign == EnumBendingSign.Positive ? _designParameters.SlsSigmaLeft : _designParameters.SlsSigmaRight;
            _sectionGeometry = sectionGeometry;
            _steelDesign = steelDesign;
            _concreteDesignSls = concreteDesignSls;
            _steelStressLimited = steelStressLimited;
            _geometryAnalysis = geometryAnalysis;
        }

        /// <summary>
        /// Reads properties that only Calculate assigns, so calling it first returns default zero
        /// values and false.
        /// </summary>
        public SectionDesignResultsSlsFlexural GetResults()
        {
            return new SectionDesignResultsSlsFlexural
            {
                LoadsSection = new LoadsSection(_designParameters.LoadSection),
                AlphaE = _steelDesign.AlphaE,
                AlphaS = AlphaS,
                AlphaSLimite = AlphaSLimite,
                As2Needed = As2Needed,
                AsTraction = AsTraction,
                AsCompression = AsCompression,
                AsBottom = AsBottom,
                AsTop = AsTop,
                Mrc = Mrc,
                MuCs = MuCs,
                SigmaConcreteMax = SigmaC,
                SigmaS1 = SigmaS1,
                SigmaS2 = SigmaS2,
                SigmaSteelTop = SigmaSteelTop,
                Zc = Zc,
                X = X
            };
        }

        private Torque GetSlsDrivingBending()
        {
            if (_bendingSign == EnumBendingSign.Positive)
                return _designParameters.LoadSection.Sls.MPos;

            // MNeg is negated, and the result is what DefineLimitedStress and GetAs2Needed compare
            // against Mrc.
            return -_designParameters.LoadSection.Sls.MNeg;
        }

        private Length GetDBottomFromTop()
        {
            if (_bendingSign == EnumBendingSign.Positive)
                return _geometryAnalysis.BottomSteelPositionFromTop;

            // For non-positive bending the tension steel is the top layer, so its depth is
            // measured from the bottom face: thickness 0.30 m with Dtop 0.05 m gives 0.25 m.
            return _sectionGeometry.Thickness - _designParameters.SteelPositionModule1.Dtop;
        }

        private Length GetDTop()
        {
            if (_bendingSign == EnumBendingSign.Positive)
                return _designParameters.SteelPositionModule1.Dtop;

            // This mirrors the compression steel cover, so for negative bending the compression
            // steel is the bottom layer and its depth from the bottom face is Dbottom.
            return _designParameters.SteelPositionModule1.Dbottom;
        }

        /// <summary>
        /// The order of these steps matters: SigmaS2 needs SigmaC, AsCompression needs SigmaS2, and
        /// AsTraction needs Zc, SigmaS1 and AsCompression.
        /// </summary>
        public void Calculate()
        {
            _slsDrivingBending = GetSlsDrivingBending();
            _dBottomFromTop = GetDBottomFromTop();
            _dTop = GetDTop();

            AlphaSLimite = CalculateAlphaSLimite();
            Mrc = CalculateMrc();
            LimitedStress = DefineLimitedStress();
            MuCs = CalculateMuCs();
            As2Needed = GetAs2Needed();
            AlphaS = CalculateAlphaS();
            SigmaS1 = CalculateSigmaS1();
            SigmaC = CalculateSigmaC();
            SigmaS2 = GetSigmaS2();
            AsCompression = CalculateAsCompression();
            Zc = CalculateZc();
            AsTraction = CalculateAsTraction();
            AsBottom = GetAsBottom();
            AsTop = GetAsTop();
            X = CalculateX();
            CalculateMuSLimite();
            SigmaSteelTop = GetSigmaSteelTop();
        }

        private double AlphaSLimite { get; set; }

        /// <summary>
        /// Relative neutral-axis depth reached when concrete and steel both hit their limits:
        /// αe·σc/(αe·σc + σs). With αe 15, σc 15 MPa and σs 250 MPa this is 225/475 ≈ 0.474.
        /// </summary>
        private double CalculateAlphaSLimite()
        {
            var sigmaCMax = _designParameters.SlsSituation == EnumSlsSituation.Frequent ?
                            _concreteDesignSls.SlsSigmaMaxAllowedFrequent.Megapascals :
                            _concreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent.Megapascals;
            return _steelDesign.AlphaE * sigmaCMax / (_steelDesign.AlphaE * sigmaCMax + _steelSlsStressS1.Megapascals);
        }

        private Torque Mrc { get; set; }

        /// <summary>
        /// Moment resisted with both stresses at their limits: 0.5·α(1−α/3)·b·d²·σc. With α 0.474,
        /// b 1 m, d 0.25 m and σc 15 MPa this gives about 0.187 MN·m.
        /// </summary>
        private Torque CalculateMrc()
        {
            var sigmaCMax = _designParameters.SlsSituation == EnumSlsSituation.Frequent ?
                _concreteDesignSls.SlsSigmaMaxAllowedFrequent.Megapascals :
                _concreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent.Megapascals;
            return Torque.FromMeganewtonMeters(0.5 * AlphaSLimite * (1 - AlphaSLimite / 3)
                                               * _sectionGeometry.Width.Meters * Math.Pow(_dBottomFromTop.Meters, 2)
                                               * sigmaCMax);
        }

        public EnumSlsLimitedStress LimitedStress { get; private set; }

        /// <summary>
        /// Steel governs only when the steel stress is limited and the driving moment does not
        /// exceed a positive Mrc. Otherwise the concrete stress limit governs.
        /// </summary>
        private EnumSlsLimitedStress DefineLimitedStress()
        {
            if (_steelStressLimited)
            {
                if (Mrc > Torque.Zero && _slsDrivingBending > Mrc)
                    return EnumSlsLimitedStress.ConcreteLimitedStress;
                else
                    return EnumSlsLimitedStress.SteelLimitedStress;
            }
            else
                return EnumSlsLimitedStress.ConcreteLimitedStress;
        }

        private bool As2Needed { get; set; }

        private bool GetAs2Needed()
        {
            // A zero or negative Mrc never calls for compression steel.
            if (Mrc <= Torque.Zero)
                return false;

            return _slsDrivingBending > Mrc;
        }

        private Pressure SigmaS2 { get; set; }

        private Pressure GetSigmaS2()
        {
            if (!As2Needed)
                return Pressure.Zero;

            // Compression steel stress follows from the linear stress diagram. With αe 15, σc 15
            // MPa, α limit 0.474 and DeltaPrime 0.2 it is 225·0.274/0.474 ≈ 130 MPa.
            return _steelDesign.AlphaE * SigmaC * (AlphaSLimite - _geometryAnalysis.DeltaPrime) / AlphaSLimite;
        }

        public Area AsCompression { get; set; }

        private Area CalculateAsCompression()
        {
            // Returning zero when SigmaS2 is at or below the tolerance avoids dividing by zero
            // below.
            if (!As2Needed || SigmaS2.Megapascals <= Constants.ToleranceDouble)
                return Area.Zero;

            // The moment above Mrc is carried by a couple between the two steel layers: (0.25 −
            // 0.187)/(0.25 − 0.05)/130 ≈ 0.00242 m².
            return Area.FromSquareMeters(
                (_slsDrivingBending.MeganewtonMeters - Mrc.MeganewtonMeters) /
                (_dBottomFromTop.Meters - _dTop.Meters) /
                SigmaS2.Megapascals);
        }
        private double MuCs { get; set; }

        /// <summary>
        /// Runs after DefineLimitedStress because the reduced moment M/(b·d²) is divided by
        /// whichever stress governs.
        /// </summary>
        private double CalculateMuCs()
        {
            var sigmaCMax = _designParameters.SlsSituation == EnumSlsSituation.Frequent ?
                _concreteDesignSls.SlsSigmaMaxAllowedFrequent.Megapascals :
                _concreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent.Megapascals;
            if (LimitedStress == EnumSlsLimitedStress.SteelLimitedStress)
                return _slsDrivingBending.MeganewtonMeters / _sectionGeometry.Width.Meters / Math.Pow(_dBottomFromTop.Meters, 2) / _steelSlsStressS1.Megapascals;
            else
                return _slsDrivingBending.MeganewtonMeters / _sectionGeometry.Width.Meters / Math.Pow(_dBottomFromTop.Meters, 2) / sigmaCMax;
        }

        private double AlphaS { get; set; }

        private double CalculateAlphaS()
        {
            if (LimitedStress == EnumSlsLimitedStress.SteelLimitedStress)
                return FindAlphaS(_steelDesign.AlphaE, MuCs, AlphaSLimite);
            else
            {
                // Solves μ = α/2·(1 − α/3) for α, giving α = 1.5(1 − √(1 − 8μ/3)); μ 0.15 gives
                // about 0.338. At μ 0.375 the root term reaches zero, and from there on α is set
                // to 1.
                if (MuCs < 0.375)
                    return 1.5d * (1 - Math.Pow(1 - 8 / 3d * MuCs, 0.5));
                else
                    return 1;
            }
        }

        /// <summary>
        /// Steps α up from 0 by 0.01 while the cubic is positive. When the cubic goes negative
        /// beyond the precision, the step is halved and α moves back. The search stops once |f|
        /// &lt; 0.001 or after 100 passes, and the result is capped at alphaLimite.
        /// </summary>
        private static double FindAlphaS(double alphaE, double muS, double alphaLimite)
        {
            double answer = 0;
            double bDisection = 0.01;
            double precision = 0.001;
            double eqLeft;
            int counter = 0;
            do
            {
                counter++;
                eqLeft = Equation_AlphaS(answer, alphaE, muS);
                if (Math.Abs(eqLeft) < precision)
                {
                    return Math.Min(answer, alphaLimite);
                }
                else if (eqLeft > 0)
                {
                    answer = answer + bDisection;
                }
                else if (Math.Abs(eqLeft) > precision)
                {
                    bDisection = bDisection / 2;
                    answer = answer - bDisection;
                }
                else
                {
                    return Math.Min(answer, alphaLimite);
                }
            } while ((Math.Abs(eqLeft) > precision) && (counter < 100));
            return Math.Min(answer, alphaLimite);
        }

        /// <summary>
        /// Cubic α³ − 3α² − 6αeμα + 6αeμ. At α = 0 it equals 6αeμ, which is positive for a positive
        /// μ, so the search starts on the positive side.
        /// </summary>
        private static double Equation_AlphaS(double alpha, double alphaE, double mus)
        {
            double a = 1;
            double b = -3;
            double c = -6 * alphaE * mus;
            double d = 6 * alphaE * mus;
            return a * Math.Pow(alpha, 3) + b * Math.Pow(alpha, 2) + c * alpha + d;
        }

        private Length Zc { get; set; }

        private Length CalculateZc()
        {
            // Lever arm z = d(1 − α/3): d 0.25 m with α 0.338 gives about 0.222 m.
            return _geometryAnalysis.BottomSteelPositionFromTop * (1 - AlphaS / 3);
        }

        private Pressure SigmaS1 { get; set; }

        private Pressure CalculateSigmaS1()
        {
            // When the steel stress is limited, the limit is used here even if LimitedStress says
            // the concrete governs.
            if (_steelStressLimited)
                return _steelSlsStressS1;
            else if (AlphaS > Constants.ToleranceDouble)
            {
                var sigmaCMax = _designParameters.SlsSituation == EnumSlsSituation.Frequent ?
                                _concreteDesignSls.SlsSigmaMaxAllowedFrequent.Megapascals :
                                _concreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent.Megapascals;
                // Steel stress implied by the allowed concrete stress through the linear strain
                // diagram, αe·σc(1 − α)/α. With α 0.338 this gives 225·0.662/0.338 ≈ 441 MPa.
                return Pressure.FromMegapascals(_steelDesign.AlphaE * sigmaCMax * (1 - AlphaS) / AlphaS);
            }

            else
                return Pressure.Zero;
        }

        public Area AsTraction { get; set; }

        private Area CalculateAsTraction()
        {
            // With no compression steel, the whole moment is taken as As·z·σs. A zero moment
            // returns zero without using Zc or SigmaS1.
            if (!As2Needed)
                return _slsDrivingBending.MeganewtonMeters == 0
                    ? Area.Zero
                    : Area.FromSquareMeters(_slsDrivingBending.MeganewtonMeters / (Zc.Meters * SigmaS1.Megapascals));
            else
                return Area.FromSquareMeters(
                    Mrc.MeganewtonMeters / (Zc.Meters * SigmaS1.Megapascals) +
                    AsCompression.SquareMeters * SigmaS2.Megapascals / _steelSlsStressS1.Megapascals);
        }

        private Area AsBottom { get; set; }

        private Area GetAsBottom()
        {
            // Positive bending puts the tension steel at the bottom; any other sign puts it at the
            // top.
            if (_bendingSign == EnumBendingSign.Positive)
                return AsTraction;

            return AsCompression;
        }

        private Area AsTop { get; set; }

        private Area GetAsTop()
        {
            if (_bendingSign == EnumBendingSign.Positive)
                return AsCompression;

            return AsTraction;
        }

        private Pressure SigmaC { get; set; }

        private Pressure CalculateSigmaC()
        {
            var sigmaCMax = _designParameters.SlsSituation == EnumSlsSituation.Frequent ?
                _concreteDesignSls.SlsSigmaMaxAllowedFrequent :
                _concreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent;
            // When steel governs, the concrete stress is derived back from the steel stress as
            // α·σs/(αe(1 − α)). Otherwise it is the allowed maximum for the SLS situation.
            if (LimitedStress != EnumSlsLimitedStress.ConcreteLimitedStress)
                return AlphaS * SigmaS1 / (_steelDesign.AlphaE * (1 - AlphaS));
            else
                return sigmaCMax;
        }

        private Length X { get; set; }

        private Length CalculateX()
        {
            // Neutral-axis depth from the top face: α 0.338 with a depth of 0.25 m gives about
            // 0.085 m.
            return AlphaS * _geometryAnalysis.BottomSteelPositionFromTop;
        }

        private double CalculateMuSLimite()
        {
            return 0.5 * AlphaSLimite * (1 - AlphaSLimite / 3);
        }

        private Pressure SigmaSteelTop { get; set; }

        /// <summary>
        /// The top steel stress is reported as SigmaS2 for either bending sign.
        /// </summary>
        private Pressure GetSigmaSteelTop()
        {
            return SigmaS2;
        }
    }
}
