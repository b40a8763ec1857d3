/*
 * Declares the concrete input card. It holds the concrete class names with a single string
 * selection, and a compression-limit choice held both as a yes-no enum with its choices and as a
 * bool. It also has a pressure unit label, the observable concrete design, a warning flag and a
 * help command.
 */
using ScageBusinessLibrary;
using Providers;
using System.Collections.ObjectModel;
using SydeNo.ViewModels;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using CommunityToolkit.Mvvm.Input;
using System.Timers;
using System.Windows.Input;
using UnitsNet;
using UnitsNet.Units;
using ViewModels.Shared;
using ViewModels.ViewModel.Cards;
using ViewModels.ObservableModels;
using ScageBusinessLibrary.Options;

namespace ViewModels.ViewModel.Shared
{
    //Description du composant de saisie
    public interface IConcreteEditorViewModel : IDataViewModelBased, ICard
    {
        ObservableCollection<string> ConcreteClasses { get; }
        string SelectedConcreteClasses { get; set; }
        EnumYesNon SelectedCompressionLimited { get; set; }
        bool CompressionLimited { get; set; }
        ObservableCollection<EnumYesNon> CompressionLimitedChoices { get; }
        string PressureUnit { get; }
        IObservableConcreteDesign ConcreteDesign { get; }

        bool ShowWarning { get; }
        ICommand ShowConcreteCoefficientsHelpCommand { get; }
    }
}
