/*
 * Graph kinds with explicit values from zero to twenty-six. They cover bending, shear and axial
 * graphs; cage reinforcement graphs; X and Y, mobilised and combined quantities; and ULS and SLS
 * allowable, delta, stress and crack graphs. Because the values are explicit, reordering the
 * members leaves each number unchanged.
 */
using System.ComponentModel.DataAnnotations;

namespace ScageBusinessLibrary.Phasage;

public enum EnumGraph
{
    Bending = 0,
    Shear = 1,
    Axial = 2,
    Longitudinal = 3,
    Transversal = 4,
    CageLongitudinal = 5,
    CageTransversal = 6,
    BendingX = 7,
    BendingY = 8,
    ShearX = 9,
    ShearY = 10,
    TauFlexuralMobilised = 11,
    MCombined = 12,
    TauShearMobilised = 13,
    VCombined = 14,
    TensileSteelStress = 15,
    ConcreteCompressiveStress = 16,
    CircularSlsCrack = 17,
    UlsAllowableBending = 18,
    UlsDeltaAllowableBending = 19,
    UlsAllowableShear = 20,
    UlsDeltaAllowableShear = 21,
    SlsAllowableBending = 22,
    SlsDeltaAllowableBending = 23,
    SlsSteelStress = 24,
    SlsConcreteStress = 25,
    SlsCrack = 26
}
