namespace ViewModels.Shared;

using SydeNo.ModelUtils;
using SydeNo.ViewModels;

/// <summary>
/// Data view model based.
/// </summary>
public interface IDataViewModelBased : IViewModelBased
{
    /// <summary>
    /// Unit system.
    /// </summary>
    public EnumUnitSystem UnitSystem { get; }
}
