/*
 * Exposes the research parameters for circular preliminary design as six observable properties: a
 * steel position length, SteelSlsAllowedStress as a pressure, longitudinal ratio bounds, a
 * transversal minimum ratio and a count. It mirrors the interaction diagram generator parameters,
 * but it splits the ratio bounds into a longitudinal maximum and minimum and adds a transversal
 * minimum. Each property reads and writes the wrapped model through lambdas evaluated at call
 * time, and validates through Validate(true) and its matching validatable entry.
 */
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using ScageBusinessLibrary.PreliminaryDesign;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.CircularPreliminaryDesign
{
    public class ObversableCircularPreliminaryDesignResearchParameters
    : ObservableModel<ICircularPreliminaryDesignResearchParameters, IValidatableCircularPreliminaryDesignResearchParameters>
    , IObversableCircularPreliminaryDesignResearchParameters
    {
        public IObservableProperty<Length> SteelPositionFromEdge { get; }
        public IObservableProperty<Pressure> SteelSlsAllowedStress { get; }
        /// <summary>
        /// The longitudinal ratio bounds are unitless doubles that this class never compares with
        /// each other; each is written to the model exactly as set.
        /// </summary>
        public IObservableProperty<double> LongitudinalRatioSteelMax { get; }
        public IObservableProperty<double> LongitudinalRatioSteelMin { get; }
        /// <summary>
        /// Only a minimum is exposed for the transversal ratio, and there is no matching maximum
        /// property here.
        /// </summary>
        public IObservableProperty<double> TransversalRatioMin { get; }
        /// <summary>
        /// The count of values is an int with no range check in this class.
        /// </summary>
        public IObservableProperty<int> RatioSteelNumberOfValues { get; }


        public ObversableCircularPreliminaryDesignResearchParameters(
            ICircularPreliminaryDesignResearchParameters model, 
            Action onChanged, 
            IValidatableCircularPreliminaryDesignResearchParameters validatableModel
        ) : base(model, onChanged, validatableModel)
        {
            SteelPositionFromEdge = CreateObservableProperty(
                () => Model.SteelPositionFromEdge,
                v => Model.SteelPositionFromEdge = v,
                () => Validate(true),
                () => _validatableModel.SteelPositionFromEdge
            );

            SteelSlsAllowedStress = CreateObservableProperty(
                () => Model.SteelSlsAllowedStress,
                v => Model.SteelSlsAllowedStress = v,
                () => Validate(true),
                () => _validatableModel.SteelSlsAllowedStress
            );

            LongitudinalRatioSteelMax = CreateObservableProperty(
                () => Model.LongitudinalRatioSteelMax,
                v => Model.LongitudinalRatioSteelMax = v,
                () => Validate(true),
                () => _validatableModel.LongitudinalRatioSteelMax
            );

            LongitudinalRatioSteelMin = CreateObservableProperty(
                () => Model.LongitudinalRatioSteelMin,
                v => Model.LongitudinalRatioSteelMin = v,
                () => Validate(true),
                () => _validatableModel.LongitudinalRatioSteelMin
            );

            TransversalRatioMin = CreateObservableProperty(
                () => Model.TransversalRatioMin,
                v => Model.TransversalRatioMin = v,
                () => Validate(true),
                () => _validatableModel.TransversalRatioMin
            );

            RatioSteelNumberOfValues = CreateObservableProperty(
                () => Model.RatioSteelNumberOfValues,
                v => Model.RatioSteelNumberOfValues = v,
                () => Validate(true),
                () => _validatableModel.RatioSteelNumberOfValues
            );

        }
    }
}
