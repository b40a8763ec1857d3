/*
 * Wraps a circular cage model with its validatable counterpart, passing both and the change
 * callback straight to the base class and adding no properties.
 */
using Providers.Validation.ModelValidation.CircularCage;
using ScageBusinessLibrary.CircularCage;
using SydeNo.ObservableObjects;

namespace ViewModels.ObservableModels.CircularCage
{
    public class ObservableCircularCage
    : ObservableModel<ICircularCage, IValidatableCircularCage>
    , IObservableCircularCage
    {
        public ObservableCircularCage(ICircularCage model, Action onChanged, IValidatableCircularCage validatableModel) : base(model, onChanged, validatableModel)
        {
        }
    }
}
