/*
 * Holds one flag, IsManuallyDefined, which starts true for every new instance.
 */
using UnitsNet;

namespace ScageBusinessLibrary.SheetPileInputData
{
    public class SheetPileActions
    {
        public bool IsManuallyDefined { get; set; } = true;

        public SheetPileActions()
        {
        }
    }
}
