using QuaviFen.ConvertibleData;

namespace QuaviFen.Actions
{
    /// <summary>
    /// Coefficients sismiques d'une couche de sol
    /// </summary>
    public class SeismeSoilData
    {
    }
}
