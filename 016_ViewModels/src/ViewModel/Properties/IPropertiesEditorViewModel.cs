using System;
using System.Collections.ObjectModel;
using System.Windows;
using SydeNo.ModelUtils;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.Properties
{
    /// <summary>
    /// Application information editor.
    /// </summary>
    public interface IPropertiesEditorViewModel: IUndoableDataVm<IScageFile>
    {
        /// <summary>
        /// List of possible program sources.
        /// </summary>
        ObservableCollection<ProgramSource> ProgramSources { get; }

        /// <summary>
        /// List of possible unit system.
        /// </summary>
        ObservableCollection<EnumUnitSystem> UnitSystems { get; }

        /// <summary>
        /// List of possible landmarks.
        /// </summary>
        ObservableCollection<EnumLandmark> LandMarks { get; }

        /// <summary>
        /// List of program languages items. item1 = Display string, item2 = resource key.
        /// </summary>
        ObservableCollection<Tuple<string, string>> ProgramLanguageItems { get; }

        /// <summary>
        /// Selected project name.
        /// </summary>
        string ProjectName { get; set; }

        /// <summary>
        /// Selected program language.
        /// </summary>
        int ProgramLanguageIndex { get; set; }

        /// <summary>
        /// Selected landmark.
        /// </summary>
        EnumLandmark LandMark { get; set; }

        /// <summary>
        /// Possible personnalized location landmark.
        /// </summary>
        string PersonnalizedLandmark { get; set; }

        /// <summary>
        /// Selected source code program.
        /// </summary>
        ProgramSource ProgramSource { get; set; }

        /// <summary>
        /// Selected calculation section/collaborater.
        /// </summary>
        string CalculationSection { get; set; }

        /// <summary>
        /// Gets the visibility of the PersonnalizedLandmark value, only visible when Emplacement = Autre.
        /// </summary>
        Visibility PersonnalizedLandmarkVisibility { get; }
        
        /// <summary>
        /// Selected unit system.
        /// </summary>
        EnumUnitSystem UnitSystem { get; set; }

        /// <summary>
        /// Whether the customer image should be displayed.
        /// </summary>
        bool ShowImage { get; }

        /// <summary>
        /// Get the image path.
        /// </summary>
        string CustomerImageUrl { get; }
    }
}
