/*
 * Holds two settable flags that choose which circular preliminary design sections get printed.
 */
namespace ScageBusinessLibrary.Print
{
    public class CircularPreliminaryDesignPrintParameters : ICircularPreliminaryDesignPrintParameters
    {
        public bool PilePreliminaryDesign { get; set; }

        public bool InteractionDiagramGenerator { get; set; }
    }
}
