/*
 * Groups the general report flags with four per-cage-type flag sets supplied through the
 * constructor. All general flags start false except IsCaseToPrint, which starts true. The nested
 * sets have private setters, so after construction their flags can only be changed in place on the
 * objects that were passed in.
 */
namespace ScageBusinessLibrary.Print
{
    public class PrintParameters : IPrintParameters
    {
        public bool IsCaseToPrint { get; set; } = true;
        public PrintParameters(IRectangularPrintParameters rectangularPrintParameters, ICircularPrintParameters circularPrintParameters, ICircularPreliminaryDesignPrintParameters circularPreliminaryDesignPrintParameters, ISheetPilePrintParameters sheetPilePrintParameters)
        {
            // Each argument is stored as given, including null; nothing here builds a default set
            // when one is missing.
            RectangularPrintParameters = rectangularPrintParameters;
            CircularPrintParameters = circularPrintParameters;
            CircularPreliminaryDesignPrintParameters = circularPreliminaryDesignPrintParameters;
            SheetPilePrintParameters = sheetPilePrintParameters;
        }

        public bool GeneralData { get; set; }

        public bool BehavioralLaw { get; set; }


        public bool PartialFactors { get; set; }


        public bool EnvelopesList { get; set; }


        public bool PhaseDesignGraph { get; set; }


        public bool PhaseDesignTable { get; set; }

        public IRectangularPrintParameters RectangularPrintParameters { get; private set; }

        public ICircularPrintParameters CircularPrintParameters { get; private set; }

        public ICircularPreliminaryDesignPrintParameters CircularPreliminaryDesignPrintParameters { get; private set; }

        public ISheetPilePrintParameters SheetPilePrintParameters { get; private set; }
    }
}
