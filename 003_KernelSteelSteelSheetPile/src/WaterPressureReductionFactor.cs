/*
 * Returns a factor ρp for a pair (w, θ) by looking it up in a 4×4 table and interpolating between
 * table points. The class is also the table's key type: each instance holds one (w, θ) pair, and
 * equality between keys uses a small tolerance. GetRhoP first handles inputs outside the table. It
 * then tries an exact lookup. If that fails, it uses the two Find helpers to get the grid points
 * on either side and interpolates, in one or two directions.
 */
using System;
using System.Collections.Generic;

namespace KernelSteel.SteelSheetPile;

public class WaterPressureReductionFactor : IEquatable<WaterPressureReductionFactor>
{
    #region Static Fields

    // Табличные значения для θ = 20 - 50
    public static readonly Dictionary<WaterPressureReductionFactor, double> RhoPValues = new()
    {
        // w <= 5
        {new(5, 20), 1},
        {new(5, 30), 1},
        {new(5, 40), 1},
        {new(5, 50), 1},

        // w = 10
        {new(10, 20), 0.99},
        {new(10, 30), 0.97},
        {new(10, 40), 0.95},
        {new(10, 50), 0.87},

        // w = 15
        {new(15, 20), 0.98},
        {new(15, 30), 0.96},
        {new(15, 40), 0.92},
        {new(15, 50), 0.76},

        // w = 20
        {new(20, 20), 0.98},
        {new(20, 30), 0.94},
        {new(20, 40), 0.88},
        {new(20, 50), 0.6},
    };

    #endregion Static Fields

    /// <summary>
    /// Stores one grid point. GetRhoP also builds throwaway instances as lookup keys.
    /// </summary>
    public WaterPressureReductionFactor(double w, double bTMinEpsilon)
    {
        W = w;
        BTMinEpsilon = bTMinEpsilon;
    }

    #region Public Properties

    public double W { get; }
    public double BTMinEpsilon { get; }

    #endregion Public Properties

    #region Public Methods

    public static double GetRhoP(double w, double bTMinEpsilon)
    {
        // опорные значения по w используем с шагом 5, по θ - с шагом 10

        // проверка на недопустимые данные
        if (Common.DoubleExtension.IsNan(w) || Common.DoubleExtension.IsNan(bTMinEpsilon) || w <= 5 || bTMinEpsilon < 20)
        {
            // Small w or small θ means no reduction, so NaN inputs also end up here with 1.
            return 1;
        }

        // если θ превышает опорные значения
        if (bTMinEpsilon > 50)
        {
            // The θ test comes before the w test, so w = 30 with θ = 60 returns 0, not NaN.
            return 0;
        }

        // если w превышает опорные значения
        if (w > 20)
        {
            return double.NaN;
        }


        // на этом моменте 5 < w <= 20, 20 <= θ <= 50
        var rhoP = new WaterPressureReductionFactor(w, bTMinEpsilon);
        // Past these checks, a pair lying exactly on the grid (for example w = 10, θ = 40) returns
        // its table value at once.
        double rhoR;

        // проверяем cуществует ли в словаре RhoPValues такой элемент
        var valueIsFinded = RhoPValues.TryGetValue(rhoP, out rhoR);
        if (valueIsFinded)
        {
            return rhoR;
        }

        // находим w
        var wSurroundings = FindSurroundingsW(w);

        // находим θ
        var thetaSurroundings = FindSurroundingsBTMinEpsilon(bTMinEpsilon);

        // получаем rhoP
        // (w1, θ1)
        var rhoW1Theta1 = RhoPValues[new WaterPressureReductionFactor(wSurroundings.Key, thetaSurroundings.Key)];

        // (w1 ,θ2)
        var rhoW1Theta2 = RhoPValues[new WaterPressureReductionFactor(wSurroundings.Key, thetaSurroundings.Value)];

        // (w2 ,θ1)
        var rhoW2Theta1 = RhoPValues[new WaterPressureReductionFactor(wSurroundings.Value, thetaSurroundings.Key)];

        // (w2 ,θ2)
        var rhoW2Theta2 = RhoPValues[new WaterPressureReductionFactor(wSurroundings.Value, thetaSurroundings.Value)];

        // одномерная задача
        if (wSurroundings.Key == wSurroundings.Value)
        {
            // w sits on a grid line (a multiple of 5), so only θ is interpolated, along that one
            // table row.
            return (Common.Utils.LinearInterpolation(rhoW1Theta1, rhoW1Theta2, thetaSurroundings.Key,
                thetaSurroundings.Value,
                bTMinEpsilon));
        }

        // одномерная задача
        if (thetaSurroundings.Key == thetaSurroundings.Value)
        {
            // θ is a multiple of 10, so only w is interpolated, at that fixed θ.
            return Common.Utils.LinearInterpolation(rhoW1Theta1, rhoW2Theta1, wSurroundings.Key, wSurroundings.Value,
                w);
        }

        // двумерная задача
        // поинтерполируем θ при w = w1
        var rhoW1Theta =
            Common.Utils.LinearInterpolation(rhoW1Theta1, rhoW1Theta2, thetaSurroundings.Key, thetaSurroundings.Value,
                bTMinEpsilon);

        // поинтерполируем θ при w = w2
        var rhoW2Theta =
            Common.Utils.LinearInterpolation(rhoW2Theta1, rhoW2Theta2, thetaSurroundings.Key, thetaSurroundings.Value,
                bTMinEpsilon);

        // поинтерполируем w
        rhoR = Common.Utils.LinearInterpolation(rhoW1Theta, rhoW2Theta, wSurroundings.Key, wSurroundings.Value, w);

        // Example: w = 12, θ = 35 gives the brackets (10, 15) and (30, 40). The corner values are
        // 0.97 and 0.95 at w = 10, and 0.96 and 0.92 at w = 15.
        return rhoR;
    }

    /// <summary>
    /// Rounds w down to a multiple of 5 by integer division and adds 5 for the upper bound. For
    /// example, 12 gives (10, 15), 5.5 gives (5, 10), and an exact multiple gives the same value
    /// twice.
    /// </summary>
    private static KeyValuePair<double, double> FindSurroundingsW(double w)
    {
        return w % 5 != 0
            ? new KeyValuePair<double, double>((int)w / 5 * 5, (int)w / 5 * 5 + 5)
            : new KeyValuePair<double, double>(w, w);
    }

    /// <summary>
    /// Works the same way with a step of 10. For example, 35 gives (30, 40) and 50 gives (50, 50).
    /// </summary>
    private static KeyValuePair<double, double> FindSurroundingsBTMinEpsilon(double bTMinEpsilon)
    {
        return bTMinEpsilon % 10 != 0
            ? new KeyValuePair<double, double>((int)bTMinEpsilon / 10 * 10, (int)bTMinEpsilon / 10 * 10 + 10)
            : new KeyValuePair<double, double>(bTMinEpsilon, bTMinEpsilon);
    }

    #endregion Public Methods

    #region Public Interface I/O

    public bool Equals(WaterPressureReductionFactor? other)
    {
        if (other is null)
        {
            return false;
        }

        // Two keys are equal when both coordinates differ by less than 0.00001.
        return Math.Abs(other.W - W) < 0.00001 &&
               Math.Abs(BTMinEpsilon - other.BTMinEpsilon) < 0.00001;
    }

    public override int GetHashCode()
    {
        var hashCode = 1873387251;
        // Folds the hash codes of W and BTMinEpsilon into one seed-and-multiply hash.
        hashCode = hashCode * -1521134295 + W.GetHashCode();
        hashCode = hashCode * -1521134295 + BTMinEpsilon.GetHashCode();
        return hashCode;
    }

    public override bool Equals(object? obj)
    {
        // Non-matching types and null give false. Everything else is handled by the typed Equals.
        return obj is WaterPressureReductionFactor && Equals(obj as WaterPressureReductionFactor);
    }

    public static bool operator !=(WaterPressureReductionFactor? obj1, WaterPressureReductionFactor? obj2)
    {
        return !(obj1 == obj2);
    }

    public static bool operator ==(WaterPressureReductionFactor? obj1, WaterPressureReductionFactor? obj2)
    {
        // Two nulls compare equal, and null against an instance compares unequal.
        if (obj1 is null)
        {
            return obj2 is null;
        }

        return obj1.Equals(obj2);
    }

    #endregion Public Interface I/O
}
