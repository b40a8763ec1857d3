/*
 * Holds six independent boolean flags that select which circular cage report sections print; each
 * starts false and carries no logic.
 */
using System.Text.Json.Serialization;

namespace ScageBusinessLibrary.Print
{
    public class CircularPrintParameters : ICircularPrintParameters
    {
        public bool CageComposition { get; set; }
        public bool CircularElevation { get; set; }
        public bool AvailableSectionsGraphs { get; set; }
        public bool UlsResult { get; set; }
        public bool SlsResult { get; set; }
        public bool InteractionDiagrams { get; set; }
    }
}
