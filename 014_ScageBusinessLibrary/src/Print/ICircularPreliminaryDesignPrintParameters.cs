/*
 * Two print toggles, one for each circular preliminary design study.
 */
namespace ScageBusinessLibrary.Print
{
    public interface ICircularPreliminaryDesignPrintParameters
    {
        bool PilePreliminaryDesign { get; set; }

        bool InteractionDiagramGenerator { get; set; }
    }
}
