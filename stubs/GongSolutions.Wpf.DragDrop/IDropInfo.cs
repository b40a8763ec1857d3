// Stand-in for the outside package GongSolutions.Wpf.DragDrop (not served here): only the members this code calls.
using System;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>
    /// What is being dragged, where it would land, and what the target answers.
    /// </summary>
    public interface IDropInfo
    {
        /// <summary>The dragged data (one item, or a list of items).</summary>
        object Data { get; }

        /// <summary>The item under the mouse in the target collection, or null.</summary>
        object TargetItem { get; }

        /// <summary>The drop effect the target allows; None refuses the drop.</summary>
        DragDropEffects Effects { get; set; }

        /// <summary>The type of adorner drawn over the target while dragging (see <see cref="DropTargetAdorners"/>).</summary>
        Type DropTargetAdorner { get; set; }
    }
}
