/*
 * Looks up the steel-grade reduction factor rhoP from a two-key table indexed by W (5 to 20 in
 * steps of 5) and BTMinEpsilon (20 to 50 in steps of 10), interpolating between grid points.
 * Inputs outside that grid are turned into fixed results before any lookup. The class is both the
 * table key and its own comparer: equality allows a difference below 1e-5 in each coordinate, and
 * the operators route through that Equals. GetRhoP tries an exact key first, then finds the
 * bracketing grid values and reads up to four corners for a one- or two-step interpolation.
 */
using Common;

namespace KernelSteel.SteelSheetPile;

public class SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure : IEquatable<SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure> {
    public SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(double w, double bTMinEpsilon) {
        W = w;
        BTMinEpsilon = bTMinEpsilon;
    }

    /// <summary>
    /// Grid of rhoP values; every off-grid lookup in GetRhoP relies on all sixteen W/BTMinEpsilon
    /// combinations being present, since the corner reads use the indexer and would throw on a
    /// missing key.
    /// </summary>
    public static readonly Dictionary<SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure, double> RhoPValues = new() {
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(5, 20),     1.0 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(5, 30),     1.0 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(5, 40),     1.0 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(5, 50),     1.0 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(10, 20),    0.99 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(10, 30),    0.97 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(10, 40),    0.95 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(10, 50),    0.87 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(15, 20),    0.98 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(15, 30),    0.96 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(15, 40),    0.92 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(15, 50),    0.76 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(20, 20),    0.98 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(20, 30),    0.94 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(20, 40),    0.88 },
        { new SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure(20, 50),    0.6 },
    };

    public double W { get; }
    public double BTMinEpsilon { get; }

    public static double GetRhoP(double w, double bTMinEpsilon) {
        // NaN in either input, W up to and including 5, or BTMinEpsilon below 20 all yield the
        // full factor 1; W = 5 exactly lands here before the table.
        if (w.IsNan() || bTMinEpsilon.IsNan() || w <= 5 || bTMinEpsilon < 20) {
            return 1;
        }
        // Checked before the W limit, so BTMinEpsilon = 60 with W = 25 returns 0, not NaN.
        if (bTMinEpsilon > 50) {
            return 0;
        }
        // Past this point W lies in (5, 20] and BTMinEpsilon in [20, 50], so the bracketing values
        // found below are always table keys.
        if (w > 20) {
            return double.NaN;
        }
        SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure res = new(w, bTMinEpsilon);
        if (RhoPValues.TryGetValue(res, out var value)) {
            return value;
        }
        // Each surroundings pair holds the lower grid value as Key and the upper as Value; for a
        // value already on its grid step both are the same.
        KeyValuePair<double, double> surroundingsW = FindSurroundingsW(w);
        KeyValuePair<double, double> surroundingsBTMinEpsilon = FindSurroundingsBTMinEpsilon(bTMinEpsilon);
        // Example: W = 12, BTMinEpsilon = 35 bracket to (10, 15) and (30, 40), giving corners
        // 0.97, 0.95, 0.96 and 0.92 in the order of these four reads.
        var rhoPMinWMinT = RhoPValues[new(surroundingsW.Key, surroundingsBTMinEpsilon.Key)];
        var rhoPMinWMaxT = RhoPValues[new(surroundingsW.Key, surroundingsBTMinEpsilon.Value)];
        var rhoPMaxWMinT = RhoPValues[new(surroundingsW.Value, surroundingsBTMinEpsilon.Key)];
        var rhoPMaxWMaxT = RhoPValues[new(surroundingsW.Value, surroundingsBTMinEpsilon.Value)];
        // W on a multiple of 5, so only the BTMinEpsilon direction needs interpolating, using the
        // two corners at that W.
        if (surroundingsW.Key == surroundingsW.Value) {
            return Utils.LinearInterpolation(rhoPMinWMinT, rhoPMinWMaxT, surroundingsBTMinEpsilon.Key, surroundingsBTMinEpsilon.Value, bTMinEpsilon);
        }
        // BTMinEpsilon on a multiple of 10, so only the W direction is interpolated, using the two
        // corners at that BTMinEpsilon.
        if (surroundingsBTMinEpsilon.Key == surroundingsBTMinEpsilon.Value) {
            return Utils.LinearInterpolation(rhoPMinWMinT, rhoPMaxWMinT, surroundingsW.Key, surroundingsW.Value, w);
        }
        // Two-step case: first interpolate along BTMinEpsilon at the lower W, then at the upper W,
        // then blend those two results along W.
        var rhoPInterpolatedBetweenTMin = Utils.LinearInterpolation(rhoPMinWMinT, rhoPMinWMaxT, surroundingsBTMinEpsilon.Key, surroundingsBTMinEpsilon.Value, bTMinEpsilon);
        var rhoPInterpolatedBetweenTMax = Utils.LinearInterpolation(rhoPMaxWMinT, rhoPMaxWMaxT, surroundingsBTMinEpsilon.Key, surroundingsBTMinEpsilon.Value, bTMinEpsilon);
        return Utils.LinearInterpolation(rhoPInterpolatedBetweenTMin, rhoPInterpolatedBetweenTMax, surroundingsW.Key, surroundingsW.Value, w);
    }

    private static KeyValuePair<double, double> FindSurroundingsW(double w) {
        // Integer truncation picks the lower step of 5: W = 12.5 gives (10, 15), W = 5.5 gives (5,
        // 10).
        return w % 5 == 0 ? new(w, w) : new((int)w / 5 * 5, (int)w / 5 * 5 + 5);
    }
        
    private static KeyValuePair<double, double> FindSurroundingsBTMinEpsilon(double bTMinEpsilon) {
        // Same bracketing on steps of 10: 35 gives (30, 40), 49 gives (40, 50).
        return bTMinEpsilon % 10 == 0 ? new(bTMinEpsilon, bTMinEpsilon) : new((int)bTMinEpsilon / 10 * 10, ((int)bTMinEpsilon / 10 + 1) * 10);
    }

    public bool Equals(SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure? other) {
        if (other is null) {
            return false;
        }
        // Coordinates within 1e-5 of each other count as equal, so values computed with small
        // rounding error still match.
        const double epsilon = 1e-5;
        var xEquals = Math.Abs(other.W - W) < epsilon;
        var yEquals = Math.Abs(BTMinEpsilon - other.BTMinEpsilon) < epsilon;
        return xEquals && yEquals;
    }

    public override int GetHashCode() {
        var hashCode = 1873387251;
        hashCode = hashCode * -1521134295 + W.GetHashCode();
        hashCode = hashCode * -1521134295 + BTMinEpsilon.GetHashCode();
        return hashCode;
    }

    public override bool Equals(object? obj) {
        return Equals(obj as SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure);
    }

    public static bool operator !=(
        SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure? obj1,
        SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure? obj2) {
        return !(obj1 == obj2);
    }

    public static bool operator ==(
        SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure? obj1,
        SteelSheetPileSteelGradeReductionFactorBecauseOfWaterPressure? obj2) {
        // A null left operand equals only a null right operand; otherwise Equals handles a null
        // right side by returning false.
        return obj1 is null ? obj2 is null : obj1.Equals(obj2);
    }
}
