/*
 * Presents ultimate-limit-state shear results for one level of a circular cage as display strings
 * and flags for binding. The constructor fixes the context, cage and level and formats the level
 * label once. The results object can be swapped later through UpdateResults, which raises change
 * notifications so bound views re-read the derived properties. Each result property reads the
 * current results on every get and falls back to a placeholder or false when none are held.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CircularCage;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Results.Circular;
using ViewModels.Shared;

namespace ViewModels.ViewModel.CircularSteelSections
{
    public class CircularResultsUlsViewModel : ObservableRecipient
    {
        private readonly IScageFile _context;
        private ICircularResultsUls? _circularResultsUls;
        /// <summary>
        /// Formatted once in the constructor, so a later change of the project's unit system does
        /// not alter this label.
        /// </summary>
        private readonly string _level;
        private readonly ICircularCage _circularCage;
        private readonly UnitsNet.Length _selectedLevel;

        public CircularResultsUlsViewModel(IScageFile context, ICircularResultsUls? ulsCircularResults, ICircularCage circularCage, UnitsNet.Length selectedLevel)
        {
            _context = context;
            _circularResultsUls = ulsCircularResults;
            _circularCage = circularCage;
            _selectedLevel = selectedLevel;

            // Joins the length formatted in the project's unit system, a space, and that system's
            // length unit symbol.
            _level = DataFormatter.Formater(
                selectedLevel,
                EnumDataFormat.MeterLength).Get(
                ProjectInfos.UnitSystem,
                "")
                + " " +
                MeterLengthDataFormater.GetUnit(ProjectInfos.UnitSystem);
        }

        /// <summary>
        /// Raises change notifications for every results-dependent property. The results instance is
        /// replaced, not merged.
        /// </summary>
        public void UpdateResults(ICircularResultsUls? ulsCircularResults)
        {
            // Null is accepted and turns every result property back to its placeholder or false.
            _circularResultsUls = ulsCircularResults;

            // Any new results-dependent property must also be raised here, otherwise bound views
            // keep showing its old value.
            OnPropertyChanged(nameof(HasResults));
            OnPropertyChanged(nameof(CotTheta));
            OnPropertyChanged(nameof(VRdc));
            OnPropertyChanged(nameof(VRdMax));
            OnPropertyChanged(nameof(VEd));
            OnPropertyChanged(nameof(AsTransAvailable));
            OnPropertyChanged(nameof(AsTransMin));
            OnPropertyChanged(nameof(AsTransNeeded));
            OnPropertyChanged(nameof(IsValidShearEffort));
            OnPropertyChanged(nameof(IsValidShearReinforcementArea));
            OnPropertyChanged(nameof(IsValid));
        }
        private IProjectInfos ProjectInfos => _context.ProjectInfos;

        public string Level => _level;

        /// <summary>
        /// Computed on each read and never notified, so it reflects the unit system current at the
        /// time of binding.
        /// </summary>
        public string ForceUnit => DataFormatToStringConverter.Convert(EnumDataFormat.KiloNewtonForce, ProjectInfos.UnitSystem);
        public string AreaPerLengthUnit => DataFormatToStringConverter.Convert(EnumDataFormat.SquareCentimeterAreaPerMeter, ProjectInfos.UnitSystem);

        public string Name
        {
            get
            {
                // PersonnalizedLevels and PersonnalizedLevelNames are treated as parallel lists
                // matched by index.
                if (_circularCage is null || !_circularCage.PersonnalizedLevels.Contains(_selectedLevel))
                {
                    return string.Empty;
                }
                // IndexOf gives the first match if the level appears more than once.
                var index = _circularCage.PersonnalizedLevels.IndexOf(_selectedLevel);
                // Guards a shorter names list: with levels [0 m, 2 m], names ["Top"] and 2 m
                // selected, index 1 is not below Count 1, so an empty name is returned.
                if (_circularCage.PersonnalizedLevelNames.Count <= index)
                {
                    return string.Empty;
                }
                return _circularCage.PersonnalizedLevelNames[index];
            }
        }

        public bool HasResults => _circularResultsUls is not null;

        /// <summary>
        /// Gives an empty string rather than "-" when there are no results, and shows the bare
        /// number to two decimals without a unit, e.g. 2.5 becomes "2.50" in the current culture.
        /// </summary>
        public string CotTheta => _circularResultsUls is null ? "" : _circularResultsUls.UlsShearResults.CotTheta.ToString("F2");

        /// <summary>
        /// Forces are formatted as kilonewton values converted to the project's unit system, with
        /// "-" when no results are held.
        /// </summary>
        public string VRdc => _circularResultsUls is null ? "-" :
            DataFormatter.Formater(_circularResultsUls.UlsShearResults.VRdc, EnumDataFormat.KiloNewtonForce).Get(ProjectInfos.UnitSystem, "");

        public string VRdMax => _circularResultsUls is null ? "-" :
            DataFormatter.Formater(_circularResultsUls.UlsShearResults.VRdMax, EnumDataFormat.KiloNewtonForce).Get(ProjectInfos.UnitSystem, "");

        public string VEd => _circularResultsUls is null ? "-" :
            DataFormatter.Formater(_circularResultsUls.UlsShearResults.VEd, EnumDataFormat.KiloNewtonForce).Get(ProjectInfos.UnitSystem, "");

        /// <summary>
        /// The three reinforcement areas use the square-centimetre area format.
        /// </summary>
        public string AsTransAvailable => _circularResultsUls is null ? "-" :
            DataFormatter.Formater(_circularResultsUls.UlsShearResults.AsTransAvailable, EnumDataFormat.SquareCentimeterArea).Get(ProjectInfos.UnitSystem, "");

        public string AsTransMin => _circularResultsUls is null ? "-" :
            DataFormatter.Formater(_circularResultsUls.UlsShearResults.AsTransMin, EnumDataFormat.SquareCentimeterArea).Get(ProjectInfos.UnitSystem, "");

        public string AsTransNeeded => _circularResultsUls is null ? "-" :
            DataFormatter.Formater(_circularResultsUls.UlsShearResults.AsTransNeeded, EnumDataFormat.SquareCentimeterArea).Get(ProjectInfos.UnitSystem, "");

        /// <summary>
        /// The validity flags read false without results, so a missing result shows as not valid.
        /// </summary>
        public bool IsValidShearEffort => _circularResultsUls is null ? false : _circularResultsUls.UlsShearResults.IsValidShearEffort;

        public bool IsValidShearReinforcementArea => _circularResultsUls is null ? false : _circularResultsUls.UlsShearResults.IsValidShearReinforcementArea;

        public bool IsValid => _circularResultsUls is null ? false : _circularResultsUls.UlsShearResults.IsValid;
    }
}
