/*
 * One layout item: its type name and whether it is minimized.
 */
namespace ScageBusinessLibrary.Options;

public interface ILayoutableItem
{
    string TypeName { get; set; }
    bool IsMinimized { get; set; }
}
