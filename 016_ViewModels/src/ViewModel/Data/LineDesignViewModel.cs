/*
 * Row view models for the design lines of a section. Each row wraps one design parameter object
 * and shows its number and its ULS and SLS situations; polygon rows also show validated input
 * quantities and calculation results, formatted in the project's unit system. Situation edits go
 * through Set, which stacks the change for undo, writes it into the parameters and calls the
 * owner's change callback. Rectangular and T-section rows wrap the same parameters in an
 * observable, validated object bound to their geometry. They rebuild its validator on every
 * Refresh, and Refresh also runs whenever Results is assigned.
 */
using MonitoredUndo;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Wall;
using Unity;
using Unity.Resolution;
using SydeNo;
using SydeNo.Localisation;
using System;
using ScageBusinessLibrary.Options;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using UnitsNet;
using Providers.DataFormater;
using ScageBusinessLibrary.CalcParameters;
using Providers.Validation;
using ViewModels.ObservableModels;
using Providers.Validation.ModelValidation;

namespace ViewModels.ViewModel.Data
{
    /// <summary>
    /// Every line row edits its TDesignParameters object in place: the properties below read and
    /// write through DesignParameters rather than through fields of their own.
    /// </summary>
    public abstract class LineDesignViewModel<TDesignParameters> : UndoableDataVm<IScageFile>, ILineDesignViewModel<TDesignParameters>
        where TDesignParameters : IDesignParameters
    {
        /// <summary>
        /// Owner callback that Set invokes after each situation change; it may be null, and then
        /// Set skips it.
        /// </summary>
        private readonly Action _onChanged;

        public LineDesignViewModel(int lineNb, IScageFile context, TDesignParameters param, Action onChanged) : base(context)
        {
            DesignParameters = param;
            // DesignParameters must be assigned before this line, because the Number setter reads
            // and writes through it. Assigning lineNb overwrites the number stored in the
            // parameters, and a notice is raised only when the number differs.
            Number = lineNb;
            _onChanged = onChanged;
        }

        /// <summary>
        /// Read from the file context on every access, so formatted values follow the current unit
        /// system whenever they are re-read.
        /// </summary>
        protected IProjectInfos ProjectInfos => _context.ProjectInfos;

        public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

        public TDesignParameters DesignParameters { get; }

        public int Number 
        { 
            get => DesignParameters.Number;
            // Unlike the situation properties, a number change is written directly: it is not
            // stacked for undo and does not call the owner callback.
            set
            {
                if(value == DesignParameters.Number) return;
                DesignParameters.Number = value;
                OnPropertyChanged("Number");
            }
        }
        
        /// <summary>
        /// The resource key is the enum type name, an underscore and the value's name, looked up on
        /// each read.
        /// </summary>
        public string UlsSituationName => LocalizationProvider.Get($"{nameof(EnumUlsSituation)}_{UlsSituation}");
        public EnumUlsSituation UlsSituation
        {
            get => DesignParameters.UlsSituation;
            // The lambda ignores its parameter and writes the captured value into
            // DesignParameters; Set decides whether it runs.
            set => Set(DesignParameters, value, p => DesignParameters.UlsSituation = value, "UlsSituation");
        }

        public string SlsSituationName => LocalizationProvider.Get($"{nameof(EnumSlsSituation)}_{SlsSituation}");
        public EnumSlsSituation SlsSituation
        {
            get => DesignParameters.SlsSituation;
            set => Set(DesignParameters, value, p => DesignParameters.SlsSituation = value, "SlsSituation");
        }
        public bool IsFrequent => SlsSituation == EnumSlsSituation.Frequent;

        /// <summary>
        /// Undoable edit of a value held by the model: the change is stacked for undo under the
        /// property of this row that shows it, applied to the model, then notified to the row and
        /// to its owner.
        /// </summary>
        protected void Set<TModel, TValue>(TModel model, TValue value, Action<TModel> apply, string propertyName)
        {
            // Reads the current value by reflection from the property called propertyName on the
            // runtime type. That name must therefore be a public readable property of this row
            // whose type is TValue, or GetProperty returns null or the cast fails.
            var actualValue = (TValue)GetType().GetProperty(propertyName).GetValue(this);
            // StackUndo receives the new and the old value. When what it returns equals the
            // current value, the edit stops here, before the model is touched or anyone is
            // notified.
            if (EqualityComparer<TValue>.Default.Equals(StackUndo(value, actualValue, propertyName), actualValue))
                return;
            // The model is changed first, then this row notifies, then the owner is told, so every
            // listener already reads the new value.
            apply(model);
            OnPropertyChanged(propertyName);
            _onChanged?.Invoke();
        }

        /// <summary>
        /// Whether the SLS and ULS parts apply to this kind of line; the T-section row returns true
        /// for both.
        /// </summary>
        public abstract bool ShowSls { get; }

        public abstract bool ShowUls { get; }
    }

    /// <summary>
    /// Adds calculation results and the inputs of a polygon section. A derived constructor must
    /// assign ValidatableLineDesign, because every input property below dereferences it.
    /// </summary>
    public abstract class PolygonLineDesignViewModel : LineDesignViewModel<ISectionCalculationParameters>, IPolygonLineDesignViewModel
    {
        private ISectionResults _results;

        public abstract string LeftDescription { get; }
        public abstract string RightDescription { get; }
        public IObservableRectangularDesignParameters ValidatableLineDesign { get; protected set; }

        public PolygonLineDesignViewModel(int lineNb, IScageFile scageFile, ISectionCalculationParameters param, Action onChanged) :
            base(lineNb, scageFile, param, onChanged) { }

        /// <summary>
        /// Raises change notices by name so the view re-reads each derived or pass-through
        /// property. The strings must match the property names exactly, and a property that is not
        /// listed keeps showing its old value.
        /// </summary>
        public override void Refresh()
        {
            OnPropertyChanged("AsTrans");
            OnPropertyChanged("GammaM");
            OnPropertyChanged("Wk");
            OnPropertyChanged("UnitSystem");
            OnPropertyChanged("LeftDescription");
            OnPropertyChanged("RightDescription");

            OnPropertyChanged("SlsDesign");
            OnPropertyChanged("UlsDesign");

            OnPropertyChanged("Level");
            OnPropertyChanged("Dbottom");
            OnPropertyChanged("Dtop");
            OnPropertyChanged("MSls");
            OnPropertyChanged("MUls");
            OnPropertyChanged("NSls");
            OnPropertyChanged("NUls");
            OnPropertyChanged("VUls");
            OnPropertyChanged("SlsSigmaLeft");
            OnPropertyChanged("SlsSigmaRight");
            OnPropertyChanged("PhiEqTop");
            OnPropertyChanged("PhiEqBottom");

            OnPropertyChanged("CheckUls");
            OnPropertyChanged("CheckSls");
        }

        public ISectionResults Results
        {
            get => _results;
            set
            {
                // Assigning always refreshes, even when the same results object is set again; in
                // the derived rows this also rebuilds the validator first.
                _results = value;
                Refresh();
            }
        }

        public IObservableProperty<Length> Level => ValidatableLineDesign.Level;

        /// <summary>
        /// Empty until ULS shear results exist; otherwise the Astrans value is formatted as a
        /// square-centimetre area in the project unit system.
        /// </summary>
        public string AsTrans => Results?.Design?.Uls?.Shear == null ? 
            string.Empty : 
            Results?.Design?.Uls?.Shear.Astrans.Formater(EnumDataFormat.SquareCentimeterArea).Get(ProjectInfos.UnitSystem);
        public string Wk
        {
            get
            {
                // Messy WK condition, too hard to formate a clear manner with resx
                if (Results?.SlsCheck?.CrackResults == null) return string.Empty;
                
                // When the ULS moment is a number, the sign of the SLS moment picks the crack
                // width. Zero, negative or NaN takes the Negative side, because the negated test
                // lets NaN through. For example, MSls = -12 kN·m or 0 gives Negative, and 5 kN·m
                // gives Positive.
                if (!double.IsNaN(MUls.Value.Value))
                {
                    return !(MSls.Value.KilonewtonMeters > 0) ? 
                        Results.SlsCheck.CrackResults.Negative.Wk.Formater(EnumDataFormat.MilimeterLength).Get(ProjectInfos.UnitSystem) : 
                        Results.SlsCheck.CrackResults.Positive.Wk.Formater(EnumDataFormat.MilimeterLength).Get(ProjectInfos.UnitSystem);
                }

                // When the ULS moment is NaN, only the positive side is used, and the text is
                // empty if that side is missing.
                return Results.SlsCheck.CrackResults.Positive == null ? string.Empty : Results.SlsCheck.CrackResults.Positive.Wk.Formater(EnumDataFormat.MilimeterLength).Get(ProjectInfos.UnitSystem);
            }
        }

        /// <summary>
        /// Having no results counts as failing both checks.
        /// </summary>
        public bool CheckUls => Results == null ? false : Results.IsUlsValid;
        public bool CheckSls => Results == null ? false : Results.IsSlsValid;
        public ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces.ISectionDesignResultsSls SlsDesign => Results?.Design?.Sls;
        public ScageBusinessLibrary.Results.Design.Uls.ISectionDesignResultsUls UlsDesign => Results?.Design?.Uls;


        public IObservableProperty<Length> Dbottom => ValidatableLineDesign.Dbottom;

        public IObservableProperty<Length> Dtop => ValidatableLineDesign.Dtop;

        public IObservableProperty<Torque> MSls => ValidatableLineDesign.MSls;

        public IObservableProperty<Torque> MUls => ValidatableLineDesign.MUls;

        public IObservableProperty<Force> NSls => ValidatableLineDesign.NSls;

        public IObservableProperty<Force> NUls => ValidatableLineDesign.NUls;

        public IObservableProperty<Force> VUls => ValidatableLineDesign.VUls;

        public IObservableProperty<Pressure> SlsSigmaLeft => ValidatableLineDesign.SlsSigmaLeft;

        public IObservableProperty<Area> AsRight => ValidatableLineDesign.AsRight;

        public IObservableProperty<Area> AsLeft => ValidatableLineDesign.AsLeft;

        public IObservableProperty<Pressure> SlsSigmaRight => ValidatableLineDesign.SlsSigmaRight;

        public IObservableProperty<Length> PhiEqTop => ValidatableLineDesign.PhiEqTop;

        public IObservableProperty<Length> PhiEqBottom => ValidatableLineDesign.PhiEqBottom;

        public ILockableObservableProperty<double> GammaM => ValidatableLineDesign.GammaM;

        /// <summary>
        /// Disposes the base first, then the validated wrapper when it implements IDisposable.
        /// </summary>
        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            (ValidatableLineDesign as IDisposable)?.Dispose();
        }
    }

    public abstract class RectangularLineDesignViewModel : PolygonLineDesignViewModel, IRectangularLineDesignViewModel
    {
        /// <summary>
        /// Kept so that Refresh can pair the current parameters with the same geometry in a new
        /// validator.
        /// </summary>
        private readonly IRectangularSectionGeometry _geometry;

        public RectangularLineDesignViewModel(
            int lineNb,
            IScageFile scageFile,
            IRectangularSectionGeometry geometry,
            ISectionCalculationParameters param,
            Action onChanged
            ) : base(lineNb, scageFile, param, onChanged)
        {
            _geometry = geometry;
            // The observable wrapper edits DesignParameters, reports edits through the same owner
            // callback, and validates against the rectangular geometry.
            ValidatableLineDesign = new ObservableRectangularDesignParameters(DesignParameters, onChanged, new ValidatableRectangularDesignParameters(DesignParameters, geometry));
        }
        
        public override void Refresh()
        {
            // A new validator over the same parameters and geometry is bound to the wrapper before
            // the base notices fire, so the view re-reads values through it.
            ValidatableLineDesign.SetModel(DesignParameters, new ValidatableRectangularDesignParameters(DesignParameters, _geometry));

            base.Refresh();
        }

        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            (ValidatableLineDesign as IDisposable)?.Dispose();
        }
    }

    /// <summary>
    /// Concrete row for T-sections: same wiring as the rectangular row, but with the T-section
    /// validator.
    /// </summary>
    public class TSectionLineDesignViewModel : PolygonLineDesignViewModel, ITSectionLineDesignViewModel
    {
        private readonly ITSectionGeometry _geometry;

        public TSectionLineDesignViewModel(
            int lineNb,
            IScageFile scageFile,
            ITSectionGeometry geometry,
            ISectionCalculationParameters param,
            Action onChanged
            ) : base(lineNb, scageFile, param, onChanged) 
        {
            _geometry = geometry;
            ValidatableLineDesign = new ObservableRectangularDesignParameters(DesignParameters, onChanged, new ValidatableTSectionDesignParameters(DesignParameters, geometry));
        }

        public override bool ShowSls => true; 

        public override bool ShowUls => true; 

        /// <summary>
        /// The left side is labelled as the bottom face and the right side as the top face.
        /// </summary>
        public override string LeftDescription => LocalizationProvider.Get("Bottom");

        public override string RightDescription => LocalizationProvider.Get("Top");


        public override void Refresh()
        {
            // Rebinds the wrapper to a new T-section validator before the notices go out, as the
            // rectangular row does.
            ValidatableLineDesign.SetModel(DesignParameters, new ValidatableTSectionDesignParameters(DesignParameters, _geometry));
            base.Refresh();
        }

        protected override void ManagedDispose()
        {
            base.ManagedDispose();
            (ValidatableLineDesign as IDisposable)?.Dispose();
        }
    }
}
