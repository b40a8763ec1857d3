/*
 * Holds three boolean flags that choose which sheet pile report sections print.
 */
namespace ScageBusinessLibrary.Print
{
    public class SheetPilePrintParameters : ISheetPilePrintParameters
    {
        public bool InputData { get; set; }

        public bool Actions { get; set; }

        public bool Checks { get; set; }
    }
}
