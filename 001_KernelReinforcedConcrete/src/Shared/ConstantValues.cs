/*
 * Gathers shared numeric settings as public static, writable fields: a bending step and ceiling in
 * MN·m, an angle accuracy in radians, stress and bending tolerances, an iteration cap and two
 * half-counts of reinforcement distribution values.
 */
using UnitsNet;

namespace KernelReinforcedConcrete.Shared;

public static class ConstantValues
{
    public static Torque BendingStep = Torque.FromMeganewtonMeters(0.2);

    public static double AngleAccuracyRadians = 0.001;

    public static Pressure TolStress = Pressure.FromMegapascals(0.05);

    public static Torque BendingMax = Torque.FromMeganewtonMeters(10.0);

    public static int MaxIterations = 100;

    public static int HalfOfNumberOfValuesDiscreteReinforcementDistribution = 20;

    public static int HalfOfNumberOfValuesContinuousReinforcementDistribution = 10;

    public static Pressure TolBending = Pressure.FromPascals(1.0);
}
