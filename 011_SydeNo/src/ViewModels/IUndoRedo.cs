 /*
  * Exposes undo and redo as WPF ICommand instances.
  */
 using System.Windows.Input;

namespace SydeNo.ViewModels;

public interface IUndoRedo
{
    ICommand HandleUndo { get; }
    ICommand HandleRedo { get; }
}
