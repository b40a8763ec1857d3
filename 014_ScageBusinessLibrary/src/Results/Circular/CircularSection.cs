namespace ScageBusinessLibrary.Results.Circular;

/// <summary>
/// Full circular concrete section of a given diameter.
/// </summary>
public class CircularSection
{
    public CircularSection(Length diameter)
    {
        Diameter = diameter;
    }

    public Length Diameter { get; }

    public Length Radius => Diameter / 2;

    /// <summary>
    /// π D² / 4, for example 0.785 m² for a 1 m diameter.
    /// </summary>
    public Area Area => Area.FromSquareMeters(Math.PI * Math.Pow(Diameter.Meters, 2) / 4);
}
