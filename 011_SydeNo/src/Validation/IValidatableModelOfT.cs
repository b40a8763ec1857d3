namespace SydeNo.Validation;

/// <summary>
/// Validation wrapper around one model object.
/// </summary>
public interface IValidatableModel<T> : IValidatable where T : class
{
    /// <summary>
    /// The wrapped model.
    /// </summary>
    T Model { get; set; }
}
