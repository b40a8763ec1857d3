using System.Collections.ObjectModel;
using System.Windows;
using ScageBusinessLibrary.Wall;
using SydeNo.ObservableObjects;
using UnitsNet;
using ViewModels.ViewModel.Shared.PhaseEnvelope;

namespace ViewModels.ViewModel.SteelSections
{
    /// <summary>
    /// This is the binding contract for the steel-section inputs. Each length is exposed both as a
    /// raw value and as an observable, validated wrapper.
    /// </summary>
    public partial interface IEnvelopesSteelSectionViewmodel : IEnvelopeSelectionHandlerViewModel
    {
        /// <summary>
        /// Gets the available ULS situation for the current loading.
        /// </summary>
        public static ObservableCollection<EnumUlsSituation>? UlsSituations { get; }

        /// <summary>
        /// Gets the available SLS situation for the condition.
        /// </summary>
        public static ObservableCollection<EnumSlsSituation>? SlsSituations { get; }

        /// <summary>
        /// Gets a boolean indicating if the section is circular.
        /// </summary>
        public bool IsCircular { get; }

        /// <summary>
        /// The unit is given in brackets, for example "[m]". LengthUnitWithNoBracket gives the same
        /// unit without brackets.
        /// </summary>
        public string LengthUnit { get; }

        public string LengthUnitWithNoBracket { get; }

        public string MillimeterLengthUnit { get; }

        public string PressureUnit { get; }
        /// <summary>
        /// The ofsset property.
        /// </summary>
        public Length OffsetValue { get; set; }

        /// <summary>
        /// the Dtop property.
        /// </summary>
        public Length DtopValue { get; set; }

        /// <summary>
        /// The dbottom property.
        /// </summary>
        public Length DbottomValue { get; set; }

        /// <summary>
        /// The dbottom property for WPF Elements.
        /// </summary>
        public IObservableProperty<Length>? Dbottom { get; }

        /// <summary>
        /// The dtop property for WPF Elements.
        /// </summary>
        public IObservableProperty<Length>? Dtop { get; }

        /// <summary>
        /// The offset property for WPF Elements.
        /// </summary>
        public IObservableProperty<Length>? Offset { get; }

        /// <summary>
        /// An empty message hides the error area, and any other text shows it.
        /// </summary>
        public string ErrorMessage { get; set; }

        public Visibility ErrorMessageVisibility { get; }
    }
}
