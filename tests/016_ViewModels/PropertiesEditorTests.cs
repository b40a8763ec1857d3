using System.Runtime.CompilerServices;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary.Options;
using Unity;
using Unity.Lifetime;
using ViewModels.ViewModel.Properties;

namespace Tests.ViewModels;

/// <summary>
/// The project properties' number of bars per group, changed then undone through
/// UndoRedoVm's command. (The view model is made without its constructor and given its own undo
/// root, as in UndoRedoTests; its setter saves the options file at its place, as the program does.)
/// </summary>
public class PropertiesEditorTests
{
    [Fact]
    public void AnUndoneChangeOfBarsPerGroupGivesTheCountBack()
    {
        Tests.Providers.ProvidersLocator.Install().RegisterType<IMessenger, StrongReferenceMessenger>(new ContainerControlledLifetimeManager());
        var vm = (PropertiesEditorViewModel)RuntimeHelpers.GetUninitializedObject(typeof(PropertiesEditorViewModel));
        vm.UndoRootValue = new object();
        var options = ServiceLocator.Current.GetInstance<IOptionFile>();
        var count = options.NumberOfBarsPerGroup;

        vm.NumberOfBarsPerGroupIndex = 1 - vm.NumberOfBarsPerGroupIndex;
        Assert.NotEqual(count, options.NumberOfBarsPerGroup);

        vm.HandleUndo.Execute(null);
        Assert.Equal(count, options.NumberOfBarsPerGroup);
    }
}
