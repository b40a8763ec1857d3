// Stand-in for the outside package GongSolutions.Wpf.DragDrop (not served here): only the members this code calls.
namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// Handles the drag and drop of items onto a target: a view model that implements it decides
    /// whether a drop is allowed (DragOver) and carries it out (Drop).
    /// </summary>
    public interface IDropTarget
    {
        void DragOver(IDropInfo dropInfo);

        void Drop(IDropInfo dropInfo);
    }
}
