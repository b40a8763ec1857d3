/*
 * One editable row of the personalized levels table in the circular steel sections tab. The row
 * holds a level height and a name. User edits go through the public setters, which push the change
 * back to the parent tab by the row's current position. The four result strings come from the
 * parent: it looks up the load section result at the level and formats it. SyncFrom lets the
 * parent update the row without that write-back.
 */
using ScageBusinessLibrary.Results.Circular;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;

namespace ViewModels.ViewModel.CircularSteelSections {
    public class PersonnalizedLevelRowViewModel : UndoRedoVm {

        private readonly CircularSteelSectionsTabViewModel _parent;
        private Length _niveau;
        private string _name;
        private string _nEd;
        private string _mEd;
        private string _mEdAllowable;
        private string _mobilizationRate;

        public PersonnalizedLevelRowViewModel(
            CircularSteelSectionsTabViewModel parent,
            Length niveau,
            string name) {

            _parent = parent;
            _niveau = niveau;
            _name = name;

            RefreshComputedValues();
        }

        /// <summary>
        /// Read when used: the rows follow the order of the cage's levels, so this is the level's
        /// current position, also after an earlier row was removed.
        /// </summary>
        public int Index => _parent.PersonnalizedLevelRows.IndexOf(this);

        public EnumUnitSystem UnitSystem => _parent.UnitSystem;

        public Length Niveau {
            get => _niveau;
            set {
                // SetProperty returns true only when the value differs. Assigning the same level
                // therefore neither updates the parent nor recomputes the results.
                if (SetProperty(ref _niveau, value)) {
                    _parent.UpdatePersonnalizedLevelRowValue(Index, value);
                    // The results depend on the level, so they are fetched again for the new
                    // height right after the parent is updated.
                    RefreshComputedValues();
                }
            }
        }

        public string Name {
            get => _name;
            set {
                if (SetProperty(ref _name, value)) {
                    // Only the parent is told of a rename. The results are keyed by level, not by
                    // name, so they are not recomputed.
                    _parent.RenamePersonnalizedLevelRow(Index, value);
                }
            }
        }

        public string NEd {
            get => _nEd;
            private set => SetProperty(ref _nEd, value);
        }

        public string MEd {
            get => _mEd;
            private set => SetProperty(ref _mEd, value);
        }

        public string MEdAllowable {
            get => _mEdAllowable;
            private set => SetProperty(ref _mEdAllowable, value);
        }

        public string MobilizationRate {
            get => _mobilizationRate;
            private set => SetProperty(ref _mobilizationRate, value);
        }

        /// <summary>
        /// Writes the backing fields through SetProperty with the public property names, so bound
        /// views still get change notifications. Because it skips the public setters, it never
        /// calls the parent's update or rename. This avoids echoing a parent-driven change back to
        /// the parent.
        /// </summary>
        internal void SyncFrom(Length niveau, string name) {
            SetProperty(ref _niveau, niveau, nameof(Niveau));
            SetProperty(ref _name, name, nameof(Name));
            RefreshComputedValues();
        }

        public void RefreshComputedValues() {
            // The lookup uses the stored level. The parent turns the result into the tuple of four
            // display strings.
            ICircularLoadSectionResult loadSectionResult = _parent.GetLoadSectionResultForLevel(_niveau);
            (string nEd, string mEd, string mEdAllowable, string mobilizationRate) = _parent.FormatLoadSectionResult(loadSectionResult);

            // Each private setter raises a change notification only when its formatted string
            // actually changed.
            NEd = nEd;
            MEd = mEd;
            MEdAllowable = mEdAllowable;
            MobilizationRate = mobilizationRate;
        }
    }
}
