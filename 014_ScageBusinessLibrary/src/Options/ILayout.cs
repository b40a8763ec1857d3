/*
 * A layout stored as a nested list of layoutable items.
 */
namespace ScageBusinessLibrary.Options;

public interface ILayout
{
    IList<IList<ILayoutableItem>> LayoutableItems { get; set; }
}
