/*
 * Exposes the cross-section geometry of a calculation parameter set, supplied by a subclass, for
 * editing. Three observable wrappers, for rectangular, circular and T-shaped sections, each wrap a
 * sub-geometry of Parameters with a validator and call the subclass's Notify on change. Changing
 * SectionType revalidates all three and broadcasts a RefreshMessage. SetDatas rebinds the wrappers
 * to the new file's parameters and then calls Refresh, which raises change notifications for every
 * bound property. RectangleWidth and RectangleHeight turn the rectangular width and thickness into
 * preview sizes whose longer side is 100.
 */
using System;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ViewModels.Messages;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using Unity;
using UnitsNet;
using ViewModels.ObservableModels;
using ViewModels.ViewModel.Cards;
using ViewModels.ViewModel.Data;

namespace ViewModels.ViewModel.Shared;

public abstract class GeometryEditorViewModel : CardViewModel, IGeometryEditorViewModel
{
    /// <summary>
    /// Read in the base-class constructor, before any subclass constructor body runs, so an
    /// implementation must already return usable parameters at that point.
    /// </summary>
    protected abstract ICalculationParameters Parameters { get; }

    protected abstract void Notify();

    private IProjectInfos ProjectInfos => _context.ProjectInfos;
    
    public IObservableRectangularSectionGeometry RectangularGeometry { get; }    
    public IObservableCircularSectionGeometry CircularGeometry { get; }
    public IObservableTSectionGeometry TSectionGeometry { get; }

    [InjectionConstructor]
    public GeometryEditorViewModel(IScageFile scageFile) : base(scageFile)
    {
        // Each wrapper gets the model, Notify as its change callback, and a validator over the
        // same model and the whole Parameters set; the T-section validator is the only one built
        // without ProjectInfos.
        RectangularGeometry =
            new ObservableRectangularSectionGeometry(Parameters.RectangularSectionGeometry,
                Notify,
                new Providers.Validation.ModelValidation.ValidatableRectangularSectionGeometry(Parameters,
                    Parameters.RectangularSectionGeometry, ProjectInfos));
        CircularGeometry = new ObservableCircularSectionGeometry(Parameters.CircularSectionGeometry,
            Notify,
            new Providers.Validation.ModelValidation.ValidatableCircularSectionGeometry(Parameters,
                Parameters.CircularSectionGeometry,
                ProjectInfos));
        TSectionGeometry = new ObservableTSectionGeometry(Parameters.TSectionGeometry, 
            Notify,
            new Providers.Validation.ModelValidation.ValidatableTSectionGeometry(Parameters,
                Parameters.TSectionGeometry));
    }
    
    public WallSectionType SectionType
    {
        get => Parameters.SectionType;
        set
        {
            Parameters.SectionType = value;
            OnPropertyChanged(nameof(SectionType));
            // All three geometries are revalidated whatever the new type is, and only then is the
            // RefreshMessage sent.
            CircularGeometry.Validate(false);
            RectangularGeometry.Validate(false);
            TSectionGeometry.Validate(false);
            ServiceLocator.Current.GetInstance<IMessenger>().Send(new RefreshMessage());
        }
    }

    /// <summary>
    /// IsRectangular, IsCircular and IsTSection are recomputed on every read from
    /// Parameters.SectionType, and Refresh raises change notifications for all three.
    /// </summary>
    public bool IsRectangular => Parameters.SectionType == WallSectionType.Rectangular;
    
    public bool IsCircular => Parameters.SectionType == WallSectionType.Circular;
    
    public bool IsTSection => Parameters.SectionType == WallSectionType.TSection;
    
    
    public IObservableProperty<Length> Thickness => RectangularGeometry.Thickness;

    public IObservableProperty<Length> Width => RectangularGeometry.Width;

    public IObservableProperty<Length> Diameter => CircularGeometry.Diameter;
    public IObservableProperty<Length> SectionTBw => TSectionGeometry.Bw;
    public IObservableProperty<Length> SectionTBt => TSectionGeometry.Bt;
    public IObservableProperty<Length> SectionTH => TSectionGeometry.H;
    public IObservableProperty<Length> SectionTHt => TSectionGeometry.Ht;

    /// <summary>
    /// Preview width, scaled so the longer side is 100: width 0.2 m and thickness 0.4 m give 0.2 *
    /// 100 / 0.4 = 50, and a width not smaller than the thickness gives 100. NaN or zero in either
    /// value falls back to 100.
    /// </summary>
    public double RectangleWidth
    {
        get
        {
            if (double.IsNaN(Width.Value.Value) || double.IsNaN(Thickness.Value.Value))
            {
                return 100;
            }

            if (Width.Value.Value == 0 || Thickness.Value.Value == 0)
            {
                return 100;
            }
            return Width.Value < Thickness.Value ? Width.Value.Value * 100 / Thickness.Value.Value : 100;
        }
    }

    /// <summary>
    /// Counterpart of RectangleWidth for the thickness: width 0.4 m and thickness 0.2 m give 50,
    /// and a thickness not smaller than the width gives 100. NaN or zero falls back to 50, so the
    /// fallback preview is twice as wide as high.
    /// </summary>
    public double RectangleHeight
    {
        get
        {
            if (double.IsNaN(Width.Value.Value) || double.IsNaN(Thickness.Value.Value))
            {
                return 50;
            }

            if (Width.Value.Value == 0 || Thickness.Value.Value == 0)
            {
                return 50;
            }

            return Thickness.Value < Width.Value ? Thickness.Value.Value * 100 / Width.Value.Value : 100;
        }
    }

    public EnumUnitSystem UnitSystem => ProjectInfos.UnitSystem;

    public string ThicknessText => "h";
    
    public override void SetDatas(IScageFile scageFile)
    {
        base.SetDatas(scageFile);
        // The wrapper objects are kept and only rebound to the new models with fresh validators,
        // so bindings to RectangularGeometry, CircularGeometry and TSectionGeometry stay attached.
        RectangularGeometry.SetModel(Parameters.RectangularSectionGeometry,
            new Providers.Validation.ModelValidation.ValidatableRectangularSectionGeometry(
                Parameters, Parameters.RectangularSectionGeometry, ProjectInfos));
        CircularGeometry.SetModel(Parameters.CircularSectionGeometry,
        new Providers.Validation.ModelValidation.ValidatableCircularSectionGeometry(Parameters,
            Parameters.CircularSectionGeometry,ProjectInfos));
        TSectionGeometry.SetModel(Parameters.TSectionGeometry,
            new Providers.Validation.ModelValidation.ValidatableTSectionGeometry(Parameters,
                Parameters.TSectionGeometry));
        // Re-raises every bound property, including the derived rectangle sizes, so the view reads
        // the rebound models.
        Refresh();
    }


    public override void Refresh()
    {
        base.Refresh();
        OnPropertyChanged(nameof(SectionType));
        OnPropertyChanged(nameof(IsRectangular));
        OnPropertyChanged(nameof(IsTSection));
        OnPropertyChanged(nameof(IsCircular));
        OnPropertyChanged(nameof(Thickness));
        OnPropertyChanged(nameof(Width));
        OnPropertyChanged(nameof(Diameter));
        OnPropertyChanged(nameof(SectionTBw));
        OnPropertyChanged(nameof(SectionTBt));
        OnPropertyChanged(nameof(SectionTH));
        OnPropertyChanged(nameof(SectionTHt));
        OnPropertyChanged(nameof(RectangleWidth));
        OnPropertyChanged(nameof(RectangleHeight));
        OnPropertyChanged(nameof(ThicknessText));
        OnPropertyChanged(nameof(UnitSystem));
    }
    
    
    
    /// <summary>
    /// Each wrapper is disposed only if it implements IDisposable.
    /// </summary>
    protected override void ManagedDispose()
    {
        base.ManagedDispose();
        (CircularGeometry as IDisposable)?.Dispose();
        (RectangularGeometry as IDisposable)?.Dispose();
        (TSectionGeometry as IDisposable)?.Dispose();
    }
}
