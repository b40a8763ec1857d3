/*
 * Forces and torques for a circular section, most with positive and negative variants. Mres and
 * CombinationMxMy are read-only, and the type supports clearing, filling with one value, an
 * emptiness test and cloning.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Loads;

public interface ICircularTorsor
{
    Force N { get; set; }
    Force NPos { get; set; }
    Force NNeg { get; set; }
    Torque Mres { get; }
    EnumCombinationMxMy CombinationMxMy { get; }
    Torque MxPos { get; set; }
    Torque MxNeg { get; set; }
    Torque MyPos { get; set; }
    Torque MyNeg { get; set; }
    Force Vx { get; set; }
    Force VxPos { get; set; }
    Force VxNeg { get; set; }
    Force Vy { get; set; }
    Force VyPos { get; set; }
    Force VyNeg { get; set; }
    void Clear();
    bool IsEmpty { get; }
    void FillWith(double v);
    ICircularTorsor GetClone();
}
