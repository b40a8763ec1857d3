using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    /// <summary>
    /// A longitudinal bar of a cage element, between Ztop and Zbottom.
    /// </summary>
    public interface ILongitudinalBar : ICageElementChild
    {
        Length Ztop { get; set; }

        Length Zbottom { get; set; }

        Length GetHeight();

        Mass GetMass();

        Length GetTotalNeededBarLength();
    }
}
