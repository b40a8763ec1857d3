/*
 * Base pair of negative and positive Pressure values, shared by concrete and steel stresses.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface IMaterialStress
    {
        Pressure NegativeStress { get; set; }
        Pressure PositiveStress { get; set; }
    }
}
