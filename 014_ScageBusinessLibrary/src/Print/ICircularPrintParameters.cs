/*
 * Six boolean print toggles for circular cage output, from cage composition and elevation to Uls,
 * Sls and interaction diagram results.
 */
namespace ScageBusinessLibrary.Print
{
    public interface ICircularPrintParameters
    {
        bool CageComposition { get; set; }

        bool CircularElevation { get; set; }

        bool AvailableSectionsGraphs { get; set; }

        bool UlsResult { get; set; }

        bool SlsResult { get; set; }

        bool InteractionDiagrams { get; set; }
    }
}
