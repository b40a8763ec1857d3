/*
 * Designs and checks rectangular wall sections as a kernel service, producing one result per set
 * of section calculation parameters. For each set it builds ULS and SLS material models and runs
 * the rectangular design. When the default calculation is asked for, it sets the practical steel
 * sections to the required ones. It then checks SLS stresses with those practical sections and
 * computes resistant moments for ULS and SLS. Finally it sets the ULS and SLS validity flags on
 * the result. The practical steel sections are read and sometimes written in place on the input
 * parameters, so the order of these steps matters.
 */
using KernelReinforcedConcrete.Rectangular;
using KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelExchange;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Serialization;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System.IO;
using SydeNo.InterProcessCommunication.Kernel;
using UnitsNet;


namespace KernelScage.Services
{
    public class RectangularCalculatorService : KernelService<IRectangularDesignCalculationInput, List<ISectionResults>>, IRectangularCalculatorService
    {

        public RectangularCalculatorService(int portNumber)
            : base(portNumber)
        {
        }

        public override int OutputProtocolVersion { get { return 2; } }


        public override int InputProtocolVersion { get { return 2; } }
        protected override IRectangularDesignCalculationInput GetInputFromMessage(BinaryReader reader)
        {
            return SerializationUtils.DeSerializeDesignCalculationInput(reader);
        }

        /// <summary>
        /// The item count is written before the items so the receiver knows how many section
        /// results to read.
        /// </summary>
        protected override void WriteResultToOutput(List<ISectionResults> output, BinaryWriter writer)
        {
            writer.Write(output.Count);
            foreach (var item in output)
            {
                SerializationUtils.Serialize(item, writer);
            }
        }

        public override List<ISectionResults> GetResult(IRectangularDesignCalculationInput input)
        {
            return Calculate(input);
        }

        /// <summary>
        /// The geometry, wall material and default-calculation flag are shared by every parameter
        /// set. Results keep the input order.
        /// </summary>
        private List<ISectionResults> Calculate(IRectangularDesignCalculationInput input)
        {
            List<ISectionResults> rectangularResultItems = new List<ISectionResults>();
            
            foreach (var item in input.DesignParameters)
            {
                rectangularResultItems.Add(Calculate(item, input.Geometry, input.WallMaterial, input.DefaultCalculation));
            }
            return rectangularResultItems;
        }

        private ISectionResults Calculate(ISectionCalculationParameters designParameters, IRectangularSectionGeometry geometry,
            IWallMaterial wallMaterial, bool defaultCalculation)
        {
            // A null parameter set gives a null entry rather than being skipped, so result
            // positions still match the input list.
            if (designParameters == null)
            {
                return null;
            }
            ILoadsSection loadSection = designParameters.LoadSection;
            // The SLS bending sign is Positive only when the SLS positive moment is above zero
            // kN·m. A moment of 12 kN·m gives Positive. A moment of 0, or a missing load section
            // or SLS part, gives Negative, because the lifted comparison with null is false.
            EnumBendingSign enumBendingSignSls = loadSection?.Sls?.MPos.KilonewtonMeters > 0 && loadSection is
                not null? EnumBendingSign.Positive : EnumBendingSign.Negative;
            // The ULS steel model takes gammaS and alphaE from the ULS situation factors, and the
            // SLS model takes both from the SLS situation factors.
            var steelDesignUls = new SteelDesign(wallMaterial.Steel, wallMaterial.PartialFactors[designParameters.UlsSituation].GammaS, wallMaterial.PartialFactors[designParameters.UlsSituation].AlphaE);
            var steelDesignSls = new SteelDesign(wallMaterial.Steel, wallMaterial.PartialFactors[designParameters.SlsSituation].GammaS, wallMaterial.PartialFactors[designParameters.SlsSituation].AlphaE);
            var concreteDesignUls = new ConcreteDesign(wallMaterial.Concrete, wallMaterial.ConcreteDesignParameters);
            var concreteDesignSls = new ConcreteDesign(wallMaterial.Concrete, wallMaterial.ConcreteDesignParameters);
            var designMaterials = new DesignMaterials() { ConcreteDesignUls = concreteDesignUls, ConcreteDesignSls = concreteDesignSls, SteelDesignUls = steelDesignUls, SteelDesignSls = steelDesignSls };
            RectangularDesignService rectangularCalculator = new RectangularDesignService();
            // The centroid is placed at mid-thickness, so for a 0.40 m wall the distance to the
            // bottom level is 0.20 m and the distance to the middle level is zero.
            var rectangularInput = new DesignRectangularSectionInput()
            {
                SectionGeometry = geometry,
                DesignMaterials = designMaterials,
                DesignParameters = designParameters,
                PartialFactorsGetter = wallMaterial.PartialFactors,
                MuLuGraphicsRequested = true,
                DistanceBetweenCdgAndMiddleLevel = Length.Zero,
                DistanceBetweenCgdAndBottomLevel = geometry.Thickness/2.0
            };
            var results = rectangularCalculator.Calculate(rectangularInput);
            // This writes into the input parameters. Each face gets the larger of its ULS and SLS
            // required area, so ULS 5 cm² and SLS 7 cm² on the left gives 7 cm². Every later step
            // reads these practical sections.
            if (defaultCalculation)
            {
                designParameters.PracticalSteelSectionsSet.AsLeft.Section = Area.FromSquareMeters(Math.Max(results.Design.Uls.AsLeft.SquareMeters,
                    results.Design.Sls.AsLeft.SquareMeters));
                designParameters.PracticalSteelSectionsSet.AsRight.Section = Area.FromSquareMeters(Math.Max(results.Design.Uls.AsRight.SquareMeters,
                    results.Design.Sls.AsRight.SquareMeters));
            }


            var rectangularSectionGeometry = geometry;
            var concreteDesignParameters = designParameters;
            // The SLS stress check runs on the practical sections, not on the required ones. The
            // right section is passed before the left, and the lever arm base is half the
            // thickness.
            var ratioService = new RectangularCompoundBendingSlsCheckService(concreteDesignParameters,
             rectangularSectionGeometry, steelDesignSls, designParameters.PracticalSteelSectionsSet.AsRight.Section, designParameters.PracticalSteelSectionsSet.AsLeft.Section, geometry.Thickness / 2.0);
            var ratios =
                ratioService.GetResults(enumBendingSignSls, EnumCalculationType.Check);

            // The computed stresses and compressed height replace the design values of only the
            // flexural result that matches the SLS bending sign.
            ISectionDesignResultsSlsFlexural design = enumBendingSignSls == EnumBendingSign.Positive
                ? results.Design.Sls.PositiveFlexural
                : results.Design.Sls.NegativeFlexural;
            design.SigmaS1 = ratios.SigmaS1;
            design.SigmaS2 = ratios.SigmaS2;
            design.SigmaConcreteMax = ratios.SigmaC;
            design.X = ratios.CompressedHeightNotCracked;
            // The allowed concrete stress is the frequent limit for the Frequent situation and the
            // quasi-permanent limit for any other situation.
            var sigmaConcreteMax = designParameters.SlsSituation == EnumSlsSituation.Frequent ? concreteDesignSls.SlsSigmaMaxAllowedFrequent : concreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent;
            // Each stress check passes when the allowed value minus the actual value is at least
            // -0.01 MPa. An allowed 300 MPa against an actual 300.005 MPa still passes.
            var tolerance = Pressure.FromMegapascals(0.01);
            // In positive bending, SigmaS1 belongs to the left face and SigmaS2 to the right. A
            // face with zero area gets zero stress, and stresses are compared by absolute value.
            if (enumBendingSignSls == EnumBendingSign.Positive)
            {
                if (designParameters.PracticalSteelSectionsSet.AsLeft.Section.SquareMeters.Equals(0d))
                {
                    design.SigmaS1 = Pressure.Zero;
                }
                if (designParameters.PracticalSteelSectionsSet.AsRight.Section.SquareMeters.Equals(0d))
                {
                    design.SigmaS2 = Pressure.Zero;
                }
                results.IsSlsValid = (designParameters.SlsSigmaLeft.Megapascals - Math.Abs(design.SigmaS1.Megapascals) >= -tolerance.Megapascals);
                results.IsSlsValid &= (designParameters.SlsSigmaRight.Megapascals - Math.Abs(design.SigmaS2.Megapascals) >= -tolerance.Megapascals);
                results.IsSlsValid &= (sigmaConcreteMax.Megapascals - Math.Abs(design.SigmaConcreteMax.Megapascals) >= -tolerance.Megapascals);
                // The SLS check also fails when both faces have zero practical area.
                results.IsSlsValid &= !Equals(designParameters.PracticalSteelSectionsSet.AsRight.Section, Area.Zero) ||
                                      !Equals(designParameters.PracticalSteelSectionsSet.AsLeft.Section, Area.Zero);
            }
            else
            {
                // In negative bending the faces swap: SigmaS1 belongs to the right face and
                // SigmaS2 to the left. Here signed stresses are compared without taking absolute
                // values.
                if (designParameters.PracticalSteelSectionsSet.AsRight.Section.SquareMeters.Equals(0d))
                {
                    design.SigmaS1 = Pressure.Zero;
                }
                if (designParameters.PracticalSteelSectionsSet.AsLeft.Section.SquareMeters.Equals(0d))
                {
                    design.SigmaS2 = Pressure.Zero;
                }
                results.IsSlsValid = (designParameters.SlsSigmaRight.Megapascals - design.SigmaS1.Megapascals >= -tolerance.Megapascals);
                results.IsSlsValid &= (designParameters.SlsSigmaLeft.Megapascals - design.SigmaS2.Megapascals >= -tolerance.Megapascals);
                results.IsSlsValid &= (sigmaConcreteMax.Megapascals - design.SigmaConcreteMax.Megapascals >= -tolerance.Megapascals);
                results.IsSlsValid &= !Equals(designParameters.PracticalSteelSectionsSet.AsRight.Section, Area.Zero) ||
                                      !Equals(designParameters.PracticalSteelSectionsSet.AsLeft.Section, Area.Zero);
            }

            //Calcul resistance moments with practical values:

            var nmCalculator = new RectangularResistantMomentsService();
            // ULS resistant moments are computed from the practical sections and the Module 1
            // steel positions, then stored as MR on the ULS positive and negative flexural
            // results.
            var nmResult = nmCalculator.GetResistantBendingMoments(new ResistantMomentsRectangularSectionInput()
            {
                Combination = EnumSlsUls.Uls,
                DesignMaterials = designMaterials,
                SteelSectionsSet = designParameters.PracticalSteelSectionsSet,
                SteelPosition = designParameters.SteelPositionModule1,
                UlsSituation = designParameters.UlsSituation,
                SlsSteelStressLeft = designParameters.SlsSigmaLeft,
                SlsSteelStressRight = designParameters.SlsSigmaRight,
                RectangularSectionGeometry = geometry
            });
            results.Design.Uls.PositiveFlexural.MR = nmResult.Positive;
            results.Design.Uls.NegativeFlexural.MR = nmResult.Negative;

            // The same calculation runs again with the SLS combination and SLS situation, and its
            // moments fill the SLS flexural results.
            var nmAtIn = nmCalculator.GetResistantBendingMoments(new ResistantMomentsRectangularSectionInput()
            {
                Combination = EnumSlsUls.Sls,
                SlsSituation = designParameters.SlsSituation,
                DesignMaterials = designMaterials,
                SteelSectionsSet = designParameters.PracticalSteelSectionsSet,
                SteelPosition = designParameters.SteelPositionModule1,
                UlsSituation = designParameters.UlsSituation,
                SlsSteelStressLeft = designParameters.SlsSigmaLeft,
                SlsSteelStressRight = designParameters.SlsSigmaRight,
                RectangularSectionGeometry = geometry
            });
            results.Design.Sls.PositiveFlexural.MR = nmAtIn.Positive;
            results.Design.Sls.NegativeFlexural.MR = nmAtIn.Negative;

            // ULS is valid only when both practical faces are at least the required ULS areas and
            // the shear force VEd stays below VRdMax.
            if (results.Design.Uls != null)
            {
                results.IsUlsValid = designParameters.PracticalSteelSectionsSet.AsLeft.Section >= results.Design.Uls.AsLeft &&
                                     designParameters.PracticalSteelSectionsSet.AsRight.Section >= results.Design.Uls.AsRight &&
                                     results.Design.Uls.Shear.VedLessThanVRdMax;
            }

            return results;
        }
    }
}
