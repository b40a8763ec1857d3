/*
 * Top-level print settings: IsCaseToPrint, six general section toggles, and four getter-only
 * sub-objects holding the rectangular, circular, circular preliminary design and sheet pile
 * toggles.
 */
namespace ScageBusinessLibrary.Print
{
    public interface IPrintParameters
    {
        bool IsCaseToPrint { get; set; }

        bool GeneralData { get; set; }

        bool BehavioralLaw { get; set; }

        bool PartialFactors { get; set; }

        bool EnvelopesList { get; set; }

        bool PhaseDesignGraph { get; set; }

        bool PhaseDesignTable { get; set; }


        /// <summary>
        /// The getters cannot swap a sub-object, but its own flags stay settable.
        /// </summary>
        IRectangularPrintParameters RectangularPrintParameters { get; }

        ICircularPrintParameters CircularPrintParameters { get; }

        ICircularPreliminaryDesignPrintParameters CircularPreliminaryDesignPrintParameters { get; }

        ISheetPilePrintParameters SheetPilePrintParameters { get; }
    }
}
