/*
 * Describes one sheet pile profile with its geometry, section properties and steel grade, and
 * derives design quantities from them; most dimensions come as a plain value and an Ini value.
 * Epsilon comes from the grade's Fy and scales the flange width-to-thickness ratio that Class and
 * ClassIni compare with per-type limits for AZ and U piles. W reads Class to return Wpl or Wel and
 * writes that choice into ResistantModulusUsed. Other getters give shear areas, the length C,
 * eccentricity and flange margins to the class limits, and CopyFrom builds a copy with its own
 * grade.
 */
using Common;
using System;

namespace ScageBusinessLibrary.SheetPile
{
    public class SheetSection : ISheetSection
    {
        public const double PoidsVol = 7850;

        public string Name { get; set; }
        public double Wel { get; set; }
        public double WelIni { get; set; }
        public double I { get; set; }
        public double IIni { get; set; }
        public double Area { get; set; }
        public double AreaIni { get; set; }
        public double WSsp { get; set; }
        public double WSspIni { get; set; }
        /// <summary>
        /// E is get-only and fixed, so CopyFrom has nothing to copy for it.
        /// </summary>
        public double E => 210000;
        public SheetPileType Type { get; set; }
        /// <summary>
        /// Throws if Name is null, as after the parameterless constructor; names starting with gu
        /// in any letter case give false.
        /// </summary>
        public bool CanBeEcoSheetPile => !Name.ToLower().StartsWith("gu");
        public string Serie { get; set; }
        /// <summary>
        /// A null Serie gives false instead of throwing.
        /// </summary>
        public bool IsOld => Serie != null && Serie.ToLower().StartsWith("old");

        public double Epsilon
        {
            get
            {
                // With no grade or an Fy of 0 this returns 0, so for a positive Bf every ratio
                // divided by Epsilon becomes infinite, which Class reports as 4 for AZ and U
                // piles. For Fy 355, Epsilon is sqrt(235/355), about 0.814.
                if ((Grade == null) || (Grade.Fy == 0))
                    return 0;

                return Math.Sqrt(235 / Grade.Fy); //Code calcul: 4.2, Table 4.2 en fonction de fy, voir EN1993-1-1-2005.pdf, page 47
            }
        }

        public double FactorClass => Bf / Tf / Epsilon;

        public int Class
        {
            get
            {
                // Class is never 1. Example: Bf 100, Tf 2.5, Epsilon 1 give 40, class 2 for AZ
                // piles (limit 45.49) but class 3 for U piles (37.49 < 40 <= 49.49); other pile
                // types give 0.
                double factorClass = Bf / Tf / Epsilon;

                if (Type == SheetPileType.AzPiles)
                {
                    if (factorClass <= 45.49)
                        return 2;
                    else if (factorClass <= 66.49)
                        return 3;
                    else
                        return 4;
                }
                else if (Type == SheetPileType.UPiles)
                {
                    if (factorClass <= 37.49)
                        return 2;
                    else if (factorClass <= 49.49)
                        return 3;
                    else
                        return 4;
                }
                else
                    return 0;
            }
        }

        public int ClassIni
        {
            get
            {
                // Same limits as Class, but on TfIni; Epsilon still comes from the current grade.
                double factorClass = Bf / TfIni / Epsilon;

                if (Type == SheetPileType.AzPiles)
                {
                    if (factorClass <= 45.49)
                        return 2;
                    else if (factorClass <= 66.49)
                        return 3;
                    else
                        return 4;
                }
                else if (Type == SheetPileType.UPiles)
                {
                    if (factorClass <= 37.49)
                        return 2;
                    else if (factorClass <= 49.49)
                        return 3;
                    else
                        return 4;
                }
                else
                    return 0;
            }
        }

        /// <summary>
        /// Solves the class 3 limit for fy: from factor = Bf / TfIni / sqrt(235 / fy) follows fy =
        /// 235 * factor² * TfIni² / Bf², ignoring the current grade. Example: AZ, Bf 100, TfIni 2
        /// give about 415.6; other types give NaN.
        /// </summary>
        public double FyRedIniClass3
        {
            get
            {
                double factorClass;

                if (Type == SheetPileType.AzPiles)
                    factorClass = 66.49;
                else if (Type == SheetPileType.UPiles)
                    factorClass = 49.49;
                else
                    return double.NaN;

                return 235 * Math.Pow(factorClass, 2) * Math.Pow(TfIni, 2) / Math.Pow(Bf, 2);
            }
        }

        /// <summary>
        /// How far TfIni lies above the thinnest flange that still meets the class 2 limit, floored
        /// at 0. Example: AZ, Bf 100, Epsilon 1, TfIni 3 give 3 - 100 / 45.49 ≈ 0.80; other pile
        /// types keep the minimum at 0 and return TfIni whole.
        /// </summary>
        public double TfMaxClass2()
        {
            double minTfIntervalPourClass2 = 0;

            if (Type == SheetPileType.AzPiles)
                minTfIntervalPourClass2 = Bf / 45.49 / Epsilon;
            else if (Type == SheetPileType.UPiles)
                minTfIntervalPourClass2 = Bf / 37.49 / Epsilon;

            return (TfIni - minTfIntervalPourClass2 > 0) ? TfIni - minTfIntervalPourClass2 : 0;
        }

        /// <summary>
        /// Same as TfMaxClass2, with the class 3 limits 66.49 for AZ and 49.49 for U.
        /// </summary>
        public double TfMaxClass3()
        {
            double minTfIntervalPourClass3 = 0;

            if (Type == SheetPileType.AzPiles)
                minTfIntervalPourClass3 = Bf / 66.49 / Epsilon;
            else if (Type == SheetPileType.UPiles)
                minTfIntervalPourClass3 = Bf / 49.49 / Epsilon;

            return (TfIni - minTfIntervalPourClass3 > 0) ? TfIni - minTfIntervalPourClass3 : 0;
        }

        public double Wpl { get; set; }
        public double WplIni { get; set; }
        public double Sy { get; set; }
        /// <summary>
        /// Each read also writes ResistantModulusUsed, so that property reflects only the last read
        /// of W. UseWel forces Wel; otherwise class 2 (or 1, which Class never yields) gets Wpl,
        /// and classes 3, 4 and 0 get Wel.
        /// </summary>
        public double W
        {
            get
            {
                if (UseWel)
                    ResistantModulusUsed = EnumResistantModulus.Elastic;
                else
                {
                    int classOfSection = Class;
                    if ((classOfSection == 1) | (classOfSection == 2))
                    {
                        ResistantModulusUsed = EnumResistantModulus.Plastic;
                        return Wpl;
                    }
                    else
                        ResistantModulusUsed = EnumResistantModulus.Elastic;
                }

                return Wel;
            }
        }

        /// <summary>
        /// Not copied by CopyFrom; a copy shows the default until W is read on it.
        /// </summary>
        public EnumResistantModulus ResistantModulusUsed { get; set; }


        public double ShearArea
        {
            get
            {
                // Divides by Bs, half of Bd, so a zero Bd gives an infinite or NaN area. Example:
                // H 400, Tf 10, Tw 10, Bd 1200 give 390 * 10 / 600 = 6.5.
                return (H - Tf) * Tw / Bs;
            }
        }
        public double ShearAreaIni
        {
            get
            {
                return (HIni - TfIni) * TwIni / Bs;
            }
        }
        public double Tf { get; set; }
        public double TfIni { get; set; }
        public double Tw { get; set; }
        public double TwIni { get; set; }
        public double H { get; set; }
        public double HIni { get; set; }
        public double Alpha { get; set; }
        public double Bf { get; set; }
        public double Bc { get; set; }
        public double MaxL { get; set; }


        // 6 paramètres pour une palplanche U
        public double C
        {
            get
            {
                // Alpha is in degrees and only Ini values are used. AZ piles divide by sin(Alpha),
                // others by twice that: HIni 400, TfIni 10, Alpha 30 give 780 for AZ and 390
                // otherwise.
                if (Type == SheetPileType.AzPiles)
                    return (HIni - TfIni) / Math.Sin(DoubleExtension.ToRadians(Alpha));
                else
                    return (HIni - TfIni) / (2 * Math.Sin(DoubleExtension.ToRadians(Alpha)));
            }
        }


        /// <summary>
        /// Représente Lw1 ou Lw2, cela dépend de comment est construite la palplanche
        /// </summary>
        public double BuckL { get; set; }

        /// <summary>
        /// Représente delta_hw, cela dépend de comment est construite la palplanche
        /// </summary>
        public double HwDiff { get; set; }

        public virtual double Corrosion { get; set; }
        public double R0 { get; set; }
        public double Bs
        {
            get
            {
                return Bd / 2; //dimension d'un paquet
            }
        }
        public double Bd { get; set; }
        public double RhoP { get; set; }
        public double BTMinTimesEpsilon
        {
            get
            {
                // Takes the larger of Bf and C / sqrt(2) over the thinner of Tf and Tw, and
                // multiplies by Epsilon where BTfEpsilon divides by it.
                return Math.Max(Bf, C / Math.Sqrt(2)) / Math.Min(Tf, Tw) * Epsilon;
            }
        }
        public double BTfEpsilon
        {
            get
            {
                return Bf / Tf / Epsilon;
            }
        }
        public double BTfEpsilonIni
        {
            get
            {
                return Bf / TfIni / Epsilon;
            }

        }
        public bool UseWel { get; set; }


        public double EI { get; set; }
        public double Cant { get; set; }
        public double Lec { get; set; }
        public double Kl { get; set; }
        public double Fec355 { get; set; }
        public bool IsValid { get; set; } = true;
        /// <summary>
        /// A fresh SteelGrade starts with Fy 0, so Epsilon stays 0 until Fy is set.
        /// </summary>
        public ISteelGrade Grade { get; set; } = new SteelGrade();

        public SheetSection(string name, double fy)
        {
            Name = name;
            Grade.Fy = fy;
        }

        public double Sec => 2 * Math.PI * R0 * Alpha / 180;
        public double EccentricityValue1 => 0.005; //For now hard coded here but could be transform in a prop. 
        /// <summary>
        /// R0 times tan(Alpha/2) minus half of Tw over sin(Alpha), with Alpha in degrees, never
        /// less than EccentricityValue1.
        /// </summary>
        public double Eccentricity => Math.Max(EccentricityValue1, R0 * Math.Tan(DoubleExtension.ToRadians(Alpha) / 2) - Tw / 2 / Math.Sin(DoubleExtension.ToRadians(Alpha)));
        public bool IsEccentricAnchorPossible => Lec != 0 && Type == SheetPileType.AzPiles;
        public double DefaultHa { get; set; }
        public double DefaultBa { get; set; }
        public double MinBa { get; set; }
        public double MaxBa { get; set; }
        public double DefaultTa { get; set; }
        public SheetSection()
        {

        }

        /// <summary>
        /// Copies the stored properties one by one; derived getters such as Class, W or ShearArea
        /// follow from them. ResistantModulusUsed and IsValid are not copied, so the copy starts
        /// with IsValid true. Grade goes through its own CopyFrom instead of being shared; a null
        /// grade stays null.
        /// </summary>
        public ISheetSection CopyFrom()
        {
            var copy = new SheetSection();

            copy.Name = Name;
            copy.Area = Area;
            copy.AreaIni = AreaIni;
            copy.AreaIni = AreaIni;
            copy.I = I;
            copy.IIni = IIni;
            copy.Wel = Wel;
            copy.WelIni = WelIni;
            copy.Wpl = Wpl;
            copy.WplIni = WplIni;
            copy.Tf = Tf;
            copy.TfIni = TfIni;
            copy.Tw = Tw;
            copy.TwIni = TwIni;
            copy.H = H;
            copy.HIni = HIni;
            copy.Alpha = Alpha;
            copy.Bf = Bf;
            copy.BuckL = BuckL;
            copy.HwDiff = HwDiff;
            copy.WSsp = WSsp;
            copy.WSspIni = WSspIni;
            copy.Corrosion = Corrosion;
            copy.R0 = R0;
            copy.Bd = Bd;
            copy.RhoP = RhoP;
            copy.UseWel = UseWel;
            copy.Fec355 = Fec355;
            copy.EI = EI;
            copy.Cant = Cant;
            copy.Lec = Lec;
            copy.Kl = Kl;
            copy.Sy = Sy;
            copy.Bc = Bc;
            copy.MaxL = MaxL;
            copy.DefaultHa = DefaultHa;
            copy.DefaultBa = DefaultBa;
            copy.DefaultTa = DefaultTa;
            copy.MaxBa = MaxBa;
            copy.MinBa = MinBa;
            copy.Grade = Grade?.CopyFrom();
            copy.Type = Type;
            copy.Serie = Serie;

            return copy;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
