/*
 * Declares a design line specialised to section calculation parameters. Besides the base line
 * contract, it holds the section results, separate Sls and Uls design results, and a validatable
 * copy of the rectangular design parameters. Levels, areas, forces, stresses and the PhiEq values
 * are observable properties typed with UnitsNet quantities, so each value carries its unit.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Wall;
using UnitsNet;
using ViewModels.ObservableModels;
using ViewModels.ViewModel.Data;

namespace ViewModels.ViewModel.Data
{
    public interface IPolygonLineDesignViewModel : ILineDesignViewModel<ISectionCalculationParameters>
    {
        /// <summary>
        /// Settable, unlike every other member declared in this interface.
        /// </summary>
        ISectionResults Results { get; set; }
        string LeftDescription { get; }
        string RightDescription { get; }
        /// <summary>
        /// AsTrans and Wk are exposed as preformatted strings, unlike AsLeft and AsRight below,
        /// which are typed Area values.
        /// </summary>
        string AsTrans { get; }
        string Wk { get; }
        bool IsFrequent { get; }
        ISectionDesignResultsSls SlsDesign { get; }
        ISectionDesignResultsUls UlsDesign { get; }
        IObservableRectangularDesignParameters ValidatableLineDesign { get; }
        SydeNo.ObservableObjects.IObservableProperty<Length> Dbottom { get; }
        SydeNo.ObservableObjects.IObservableProperty<Length> Level { get; }
        SydeNo.ObservableObjects.IObservableProperty<Length> Dtop { get; }
        SydeNo.ObservableObjects.IObservableProperty<Area> AsRight { get; }
        SydeNo.ObservableObjects.IObservableProperty<Area> AsLeft { get; }
        /// <summary>
        /// Moments use the UnitsNet Torque type, which has the same force-times-length dimensions.
        /// </summary>
        SydeNo.ObservableObjects.IObservableProperty<Torque> MSls { get; }
        SydeNo.ObservableObjects.IObservableProperty<Torque> MUls { get; }
        SydeNo.ObservableObjects.IObservableProperty<Force> NSls { get; }
        SydeNo.ObservableObjects.IObservableProperty<Force> NUls { get; }
        SydeNo.ObservableObjects.IObservableProperty<Force> VUls { get; }
        SydeNo.ObservableObjects.IObservableProperty<Pressure> SlsSigmaLeft { get; }
        SydeNo.ObservableObjects.IObservableProperty<Pressure> SlsSigmaRight { get; }
        SydeNo.ObservableObjects.IObservableProperty<Length> PhiEqTop { get; }
        SydeNo.ObservableObjects.IObservableProperty<Length> PhiEqBottom { get; }
        /// <summary>
        /// A lockable observable holding a unitless double, unlike the quantity-typed properties
        /// above.
        /// </summary>
        SydeNo.ObservableObjects.ILockableObservableProperty<double> GammaM { get; }
    }
}
