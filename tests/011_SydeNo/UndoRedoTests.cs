using System.Runtime.CompilerServices;
using SydeNo.ViewModels;

namespace Tests.SydeNo;

/// <summary>
/// Undo and redo of an edit through UndoRedoVm's commands. The view model's constructor builds WPF
/// command bindings, so the test view model is made without it and given its own undo root; the stack-changed
/// handlers (which refresh WPF collection views, then re-check Redo) are not reached here.
/// </summary>
public class UndoRedoTests
{
    private class EditedViewModel : UndoableDataVm
    {
        private double _value;
        public double Value { get => _value; set => _value = StackUndo(value, _value); }
    }

    [Fact]
    public void AnUndoEnablesRedo_AndRedoRestoresTheEditedValue()
    {
        var vm = (EditedViewModel)RuntimeHelpers.GetUninitializedObject(typeof(EditedViewModel));
        vm.UndoRootValue = new object();

        vm.Value = 2.5;
        Assert.False(vm.HandleRedo.CanExecute(null));

        vm.HandleUndo.Execute(null);
        Assert.Equal(0, vm.Value);
        Assert.True(vm.HandleRedo.CanExecute(null));

        vm.HandleRedo.Execute(null);
        Assert.Equal(2.5, vm.Value);
        Assert.False(vm.HandleRedo.CanExecute(null));
    }
}
