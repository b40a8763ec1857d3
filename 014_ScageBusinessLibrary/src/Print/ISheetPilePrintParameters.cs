/*
 * Three print toggles for sheet piles: input data, actions and checks.
 */
namespace ScageBusinessLibrary.Print
{
    public interface ISheetPilePrintParameters
    {
        bool InputData { get; set; }

        bool Actions { get; set; }

        bool Checks { get; set; }
    }
}
