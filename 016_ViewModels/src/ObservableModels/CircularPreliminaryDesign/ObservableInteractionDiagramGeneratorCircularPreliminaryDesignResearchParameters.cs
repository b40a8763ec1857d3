/*
 * Exposes the research parameters used by the interaction diagram generator for circular
 * preliminary design as five observable properties: a length, a stress, two ratio bounds and a
 * count. Each property is created from a model getter, a model setter, a call to Validate(true)
 * and the same-named entry of the validatable model. Edits are therefore written through to the
 * wrapped model, and validation state comes from the validatable model rather than from this
 * class.
 */
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using ScageBusinessLibrary.PreliminaryDesign;
using SydeNo.ObservableObjects;
using UnitsNet;

namespace ViewModels.ObservableModels.CircularPreliminaryDesign
{
    public class ObservableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters
    : ObservableModel<IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters, IValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters>
    , IObservableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters
    {
        public IObservableProperty<Length> SteelPositionFromEdge { get; }
        public IObservableProperty<Pressure> SteelSlsAllowedStress { get; }
        /// <summary>
        /// MaxRatio and MinRatio are plain doubles with no unit; this class does not compare them
        /// or keep MinRatio from exceeding MaxRatio.
        /// </summary>
        public IObservableProperty<double> MaxRatio { get; }
        public IObservableProperty<double> MinRatio { get; }
        /// <summary>
        /// RatioSteelNumberOfValues is an int passed to the model as given; this class imposes no
        /// lower or upper limit on it.
        /// </summary>
        public IObservableProperty<int> RatioSteelNumberOfValues { get; }


        public ObservableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters(
            IInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters model, 
            Action onChanged, 
            IValidatableInteractionDiagramGeneratorCircularPreliminaryDesignResearchParameters validatableModel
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

            MaxRatio = CreateObservableProperty(
                () => Model.MaxRatio,
                v => Model.MaxRatio = v,
                () => Validate(true),
                () => _validatableModel.MaxRatio
            );

            MinRatio = CreateObservableProperty(
                () => Model.MinRatio,
                v => Model.MinRatio = v,
                () => Validate(true),
                () => _validatableModel.MinRatio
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
