/*
 * Negative and positive Pressure values, used for the allowed concrete and steel stresses.
 */
using UnitsNet;

namespace ScageBusinessLibrary.Results
{
    public interface IStresses
    {
        Pressure Negative { get; set; }

        Pressure Positive { get; set; }
    }
}
