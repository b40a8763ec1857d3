/*
 * Wraps a sheet section with beta and gamma factors and derives the design values the checks read.
 * These are the resistances McRd, NplRd, VplRd and VbRd, the buckling values Ncr, Lambda, Phi and
 * Xi, and web slenderness terms. Most geometric properties pass straight through to SheetSection.
 * Yield strength, class and epsilon are held in fields because ReduceFy, run at the end of each
 * constructor, replaces them for class 4 sections with a reduced yield and class 3. Every
 * resistance reads Fy at call time, so a later write to Fy or FyRed changes them all.
 */
using ScageBusinessLibrary.SheetPile;
using System;
using System.Linq;

namespace KernelSteel.SteelSheetPile
{
    public class DesignSheetSectionEC35 : IDesignSheetSectionEC35
    {
        /// <summary>
        /// Backing field shared by Fy and FyRed; after ReduceFy it holds the yield every resistance
        /// uses.
        /// </summary>
        private double _fy;
        private int _class;
        /// <summary>
        /// Grade yield captured before any class-4 reduction; EpsilonRed is computed from it.
        /// </summary>
        private readonly double _fyReducedBeforeReductionClass3;
        private double _epsilon;

        /// <summary>
        /// Applied through RhoP only for formed sections.
        /// </summary>
        private readonly double _rhoP;
        private double _fyReducedClass3;
        private double _epsilonReducedClass3;
        private double _factorClass3;
        private int _classReducedClass3;
        /// <summary>
        /// Used by BetaB for any section that is not formed; formed sections use 1.0, and
        /// _betaDInternal follows the same rule for BetaD.
        /// </summary>
        public double BetaBInternal;
        private readonly double _betaDInternal;

        public ISheetSection SheetSection { get; set; }

        /// <summary>
        /// SheetSection is assigned first because ReduceFy reads Type, B, Tf and TfIni through it.
        /// </summary>
        public DesignSheetSectionEC35(ISheetSection sheetSection, IBetaFactors betafactors, IGammaFactors gammaFactors)
        {
            this.SheetSection = sheetSection;
            _class = sheetSection.Class;
            _fyReducedBeforeReductionClass3 = sheetSection.Grade.Fy;
            _fy = sheetSection.Grade.Fy;
            _epsilon = sheetSection.Epsilon;
            _rhoP = sheetSection.RhoP;
            BetaBInternal = betafactors.BetaB;
            _betaDInternal = betafactors.BetaD;
            Gamma0 = gammaFactors.Gamma0;
            Gamma1 = gammaFactors.Gamma1;
            ReduceFy();
        }

        /// <summary>
        /// Reads class, Fy and epsilon again from the section, then reduces them again. The
        /// original Fy captured before reduction is carried over from the copied section.
        /// </summary>
        public DesignSheetSectionEC35(DesignSheetSectionEC35 designSheetSectionEC35)
        {
            this.SheetSection = designSheetSectionEC35.SheetSection;
            _class = designSheetSectionEC35.SheetSection.Class;
            _fyReducedBeforeReductionClass3 = designSheetSectionEC35._fyReducedBeforeReductionClass3;
            _fy = designSheetSectionEC35.SheetSection.Grade.Fy;
            _epsilon = designSheetSectionEC35.SheetSection.Epsilon;
            _rhoP = designSheetSectionEC35._rhoP;
            BetaBInternal = designSheetSectionEC35.BetaBInternal;
            _betaDInternal = designSheetSectionEC35._betaDInternal;
            Gamma0 = designSheetSectionEC35.Gamma0;
            Gamma1 = designSheetSectionEC35.Gamma1;
            // Since _fy, _class and _epsilon were reloaded from the section just above, ReduceFy
            // starts from unreduced values instead of reducing an already reduced Fy again.
            ReduceFy();
        }

        public string Name { 
            get 
            {
                return SheetSection.Name;
            } 
        }

        public SheetPileType Type
        {
            get 
            { 
                return SheetSection.Type; 
            }
        }

        public double E
        {
            get 
            { 
                return SheetSection.E;
            }
        }

        public double Wel
        {
            get 
            { 
                return SheetSection.Wel; 
            }
        }

        public double Wpl
        {
            get 
            { 
                return SheetSection.Wpl;
            }
        }

        public double W
        {
            get 
            { 
                return SheetSection.W;
            }
        }

        public double ShearArea
        {
            get 
            { 
                return SheetSection.ShearArea;
            }
        }

        public double Tf
        {
            get 
            { 
                return SheetSection.Tf;
            }
        }

        public double Tw
        {
            get 
            { 
                return SheetSection.Tw;
            }
        }

        public double H
        {
            get 
            { 
                return SheetSection.H;
            }
        }

        public double Alpha
        {
            get 
            { 
                return SheetSection.Alpha;
            }
        }

        public double B
        {
            get 
            { 
                return SheetSection.Bf;
            }
        }

        public double C
        {
            get 
            { 
                return SheetSection.C;
            }
        }

        public double BuckL { 
            get 
            { 
                return SheetSection.BuckL; 
            } 
        }

        public double HwDiff 
        {
            get 
            { 
                return SheetSection.HwDiff;
            }
        }

        /// <summary>
        /// Sections that are not formed are never scaled, so CheckBending keeps their full McRd.
        /// </summary>
        public double RhoP
        {
            get 
            {
                if (SheetSection.Type != SheetPileType.Formed)
                {
                    return 1.0;
                }
                return _rhoP;
            }
        }

        /// <summary>
        /// Formed sections get 1.0; a null SheetSection or any other type uses the supplied factor.
        /// </summary>
        public double BetaB 
        { 
            get 
            {
                if (SheetSection == null || SheetSection.Type != SheetPileType.Formed)
                {
                    return BetaBInternal;
                }
                return 1.0;
            } 
        }

        public double BetaD
        { 
            get 
            { 
                if(SheetSection == null || SheetSection.Type != SheetPileType.Formed)
                {
                    return _betaDInternal;
                }
                return 1;
            } 
        }

        public double Gamma0 { get; set; }

        public double Gamma1 { get; set; }

        /// <summary>
        /// Bending resistance BetaB·W·Fy/Gamma0 with the current, possibly reduced, Fy; e.g. BetaB
        /// 1, W 2000, Fy 355 and Gamma0 1 give 710000.
        /// </summary>
        public double McRd 
        { 
            get 
            { 
                return BetaB * SheetSection.W * Fy / Gamma0; 
            } 
        }

        /// <summary>
        /// Plastic shear resistance Av·Fy/(√3·Gamma0); e.g. Av 1000, Fy 355 and Gamma0 1 give about
        /// 204959.
        /// </summary>
        public double VplRd
        {
            get 
            { 
                return SheetSection.ShearArea * Fy / (Math.Sqrt(3.0) * Gamma0); 
            } 
        }

        /// <summary>
        /// Computed as (H − Tf)·Tw·Fvb, then divided by Gamma0 and by Bs.
        /// </summary>
        public double VbRd 
        { 
            get
            {
                return ((SheetSection.H - SheetSection.Tf) * SheetSection.Tw * Fvb / Gamma0 / Bs);
            } 
        }

        /// <summary>
        /// Uses the current Fy, so a class-4 section's reduced yield lowers this value.
        /// </summary>
        public double LambdaBarre 
        { 
            get
            { 
                return 0.346* C / Tw * Math.Sqrt(Fy / E);
            } 
        }

        /// <summary>
        /// Three branches chosen by LambdaBarre that nearly meet at their limits: at 0.83 the
        /// middle branch gives about 0.578·Fy, and at 1.4 both upper branches give about 0.34·Fy.
        /// </summary>
        public double Fvb 
        { 
            get 
            { 
                if(LambdaBarre <= 0.83)
                {
                    return 0.58 * Fy;
                }
                if (LambdaBarre <= 1.4)
                {
                    return (0.48 * Fy / LambdaBarre);
                }
                return (0.67 * Fy / Math.Pow(LambdaBarre, 2.0));
            } 
        }

        public double AlphaCte 
        { 
            get 
            { 
                return 0.76;
            } 
        }

        /// <summary>
        /// Returns 0 when Ncr is not positive; otherwise √(A·Fy/Ncr).
        /// </summary>
        public double Lambda 
        {
            get
            {
                if (!(Ncr > 0.0))
                {
                    return 0.0;
                }
                return (Math.Sqrt(SheetSection.Area * Fy / Ncr));
            }
        }

        /// <summary>
        /// With Lambda 0 this gives 0.5·(1 − 0.152) = 0.424.
        /// </summary>
        public double Phi 
        { 
            get
            {
                return 0.5 * (1.0 + AlphaCte * (Lambda - 0.2) + Math.Pow(Lambda, 2.0));
            } 
        }

        /// <summary>
        /// Capped at 1; e.g. Phi 0.424 and Lambda 0 give 1/0.848 ≈ 1.18, so Xi is 1.
        /// </summary>
        public double Xi 
        {
            get 
            {
                return Math.Min(1.0, 1.0 / (Phi + Math.Sqrt(Math.Pow(Phi, 2.0) - Math.Pow(Lambda, 2.0))));
            } 
        }

        /// <summary>
        /// A non-positive buckling length yields 0, which Lambda and the buckling check test for;
        /// otherwise the result is E·I·BetaD·π²/BuckL².
        /// </summary>
        public double Ncr 
        { 
            get 
            {
                if (!(SheetSection.BuckL > 0.0))
                {
                    return 0.0;
                }
                return (SheetSection.E * SheetSection.I * BetaD * Math.Pow(Math.PI, 2.0) / (Math.Pow(SheetSection.BuckL, 2.0)));
            } 
        }

        public double NplRd
        {
            get
            {
                return SheetSection.Area * Fy / Gamma0;
            }
        }

        public double Bd 
        {
            get
            {
                return SheetSection.Bd;
            }
        }

        public double Bs
        {
            get
            {
                return SheetSection.Bs;
            }
        }

        /// <summary>
        /// Runs only for class 4. It computes an initial set from TfIni and a reduced set from Tf,
        /// each with yield 235·c²·t²/B², where c depends on whether the pile is formed. It then
        /// overwrites Fy, the class (with 3) and epsilon with the reduced set. Because epsilon =
        /// √(235/FyRed) = B/(c·Tf), FactorClass3 equals c up to rounding.
        /// </summary>
        private void ReduceFy()
        {
            if (Class == 4)
            {
                var c = Type == SheetPileType.Formed ? 66.49 : 49.49;
                FyIniClass3 = 235 * Math.Pow(c, 2.0) * Math.Pow(SheetSection.TfIni, 2.0) / (Math.Pow(B, 2.0));
                EpsilonIniClass3 = Math.Sqrt(235 / FyIniClass3);
                BTfEpsilonIniClass3 = SheetSection.Bf / SheetSection.TfIni / EpsilonIniClass3;
                ClassIniClass3 = 3;

                FyRed = 235.0 * Math.Pow(c, 2.0) * Math.Pow(Tf, 2.0) / (Math.Pow(B, 2.0));
                _fyReducedClass3 = FyRed;
                _epsilonReducedClass3 = Math.Sqrt(235.0 / _fyReducedClass3);
                _factorClass3 = B / Tf / _epsilonReducedClass3;
                _classReducedClass3 = 3;

                Fy = FyRed;
                _class = 3;
                _epsilon = _epsilonReducedClass3;
            }
            else
            {
                // Other classes keep their class, and the class-3 fields stay at their default of
                // 0.
                _classReducedClass3 = Class;
            }

            FyRed = Fy;
        }

        public double Fy 
        { 
            get 
            { 
                return _fy; 
            }
            set
            {
                _fy = value;
            }
        }

        /// <summary>
        /// Reads and writes the same field as Fy, so FyRed and Fy always report the same value.
        /// </summary>
        public double FyRed
        {
            get
            {
                return _fy;
            }
            set
            {
                _fy = value;
            }
        }

        public double FyReducedBeforeReductionClass3
        {
            get
            {
                return _fyReducedBeforeReductionClass3;
            }
        }

        /// <summary>
        /// Epsilon of the unreduced grade yield; e.g. 355 gives about 0.81.
        /// </summary>
        public double EpsilonRed 
        { 
            get
            {
                return Math.Sqrt(235 / FyReducedBeforeReductionClass3);
            }
        }

        // ini class 3

        public double FyIniClass3 { get; internal set; }

        public double EpsilonIniClass3 { get; internal set; }

        public double BTfEpsilonIniClass3 { get; internal set; }

        public int ClassIniClass3 { get; internal set; }

        public bool FyReductionNeeded 
        {
            get
            {
                return Class == 4;
            }
        }

        public double FyReducedClass3 
        {
            get
            {
                return _fyReducedClass3;
            }
        }

        public double EpsilonReducedClass3 
        { 
            get
            {
                return _epsilonReducedClass3;
            }
        }

        public double FactorClass3 
        {
            get
            {
                return _factorClass3;
            }
        }

        public int ClassReducedClass3 
        {
            get
            {
                return _classReducedClass3;
            }
        }

        public double Epsilon
        {
            get
            {
                return _epsilon;
            }
        }

        /// <summary>
        /// Reports 3 for a section that entered as class 4 because ReduceFy overwrites _class;
        /// CheckBendingAxial's k1 and k2 see this value.
        /// </summary>
        public int Class 
        {
            get
            {
                return _class;
            }
        }

        /// <summary>
        /// Equals FyRed for sections that are not formed, since RhoP is then 1.
        /// </summary>
        public double FyReductionWater 
        { 
            get
            {
                return RhoP * FyRed;
            }
        }
    }
}
