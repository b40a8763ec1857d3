/*
 * Wraps an action as an ICommand that can always execute and holds the action only through a weak
 * reference.
 */
namespace SydeNo.InteractiveDrawing.Control
{
	internal class SimpleCommand : System.Windows.Input.ICommand
	{
		readonly System.WeakReference<System.Action> _execute;

		public event System.EventHandler CanExecuteChanged;
		
		public SimpleCommand(System.Action action)
		{
			this._execute = new System.WeakReference<System.Action>(action);
		}

		public bool CanExecute(object parameter)
		{
			return true;
		}

		public void Execute(object parameter)
		{
			// Once the delegate has been garbage-collected, Execute does nothing.
			if (_execute.TryGetTarget(out var action))
			{
				action();
			}
		}
	}
}
