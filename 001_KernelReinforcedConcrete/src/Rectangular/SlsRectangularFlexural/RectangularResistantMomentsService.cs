/*
 * Computes the positive and negative resisting bending moments of a rectangular section for the
 * given steel areas. ULS uses a rectangular concrete stress block and SLS uses a triangular one.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.KernelInputs;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace KernelReinforcedConcrete.Rectangular.SlsRectangularFlexural;

public class RectangularResistantMomentsService : IRectangularResistantMomentsService
{
    /// <summary>
    /// Positive uses AsLeft, the left SLS stress and Dbottom. Negative uses AsRight, the right SLS
    /// stress and Dtop, and its moment is negated so the negative capacity is returned as a
    /// negative torque.
    /// </summary>
    public IResistantBending GetResistantBendingMoments(IResistantMomentsRectangularSectionInput input)
    {
        return new ResistantBending
        {
            Positive = GetResistantBendingMoment(input.Combination, input.SteelSectionsSet.AsLeft.Section,
                input.SlsSteelStressLeft, input.SteelPosition.Dbottom, input.RectangularSectionGeometry,
                input.DesignMaterials, input.UlsSituation, input.SlsSituation),
            Negative = -GetResistantBendingMoment(input.Combination, input.SteelSectionsSet.AsRight.Section,
                input.SlsSteelStressRight, input.SteelPosition.Dtop, input.RectangularSectionGeometry,
                input.DesignMaterials, input.UlsSituation, input.SlsSituation)
        };
    }

    private Torque GetResistantBendingMoment(EnumSlsUls combination, Area as1, Pressure sigmaS1, Length c1,
        IRectangularSectionGeometry rectangularSectionGeometry, IDesignMaterials designMaterials,
        EnumUlsSituation ulsSituation, EnumSlsSituation slsSituation)
    {
        var resistantMoment = Torque.Zero;
        var thickness = rectangularSectionGeometry.Thickness;
        var width = rectangularSectionGeometry.Width;

        switch (combination)
        {
            case EnumSlsUls.Uls:
            {
                // Steel is taken at its stress for EpsilonUd, and the block depth comes from As·σs
                // = b·λ·x·fcu. Example: As 5 cm², σs 435 MPa, b 1 m, λ 0.8 and fcu 20 MPa give x ≈
                // 13.6 mm. With thickness 0.20 m and c1 0.03 m, the lever arm is about 0.165 m and
                // the moment about 35.8 kN·m.
                var lambda = designMaterials.ConcreteDesignUls.Lambda;
                var steelStress = designMaterials.SteelDesignUls.Sigma(designMaterials.SteelDesignUls.EpsilonUd);
                var fcu = designMaterials.ConcreteDesignUls.GetFcu(ulsSituation);
                var compressedHeight = Length.FromMeters(as1.SquareMeters * steelStress / (width.Meters * lambda * fcu));

                resistantMoment = width * designMaterials.ConcreteDesignUls.Lambda * compressedHeight * fcu
                                  * (thickness - c1 - lambda / 2 * compressedHeight);
                break;
            }
            case EnumSlsUls.Sls:
            {
                // Frequent uses its own concrete stress limit; every other situation uses the
                // quasi-permanent limit.
                var sigmaMaxAllowed = slsSituation == EnumSlsSituation.Frequent
                    ? designMaterials.ConcreteDesignSls.SlsSigmaMaxAllowedFrequent
                    : designMaterials.ConcreteDesignSls.SlsSigmaMaxAllowedQuasiPermanent;
                // The triangular block balances the steel force, 0.5·b·x·σc = As·σs, and its
                // resultant sits x/3 from the face. Example: As 5 cm², σs 300 MPa, b 1 m and σc 15
                // MPa give x = 20 mm, a lever arm of 0.20 − 0.03 − 0.0067 ≈ 0.163 m and a moment
                // of about 24.5 kN·m.
                var compressedHeight = Length.FromMeters(2 * as1.SquareMeters * sigmaS1.Megapascals / width.Meters
                                                         / sigmaMaxAllowed.Megapascals);
                var leverArm = thickness - c1 - compressedHeight / 3;

                resistantMoment = 0.5 * width * compressedHeight * sigmaMaxAllowed * leverArm;
                break;
            }
        }

        // Any combination other than Uls or Sls returns zero.
        return resistantMoment;
    }
}
