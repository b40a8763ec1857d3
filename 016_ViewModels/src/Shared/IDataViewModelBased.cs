namespace ViewModels.Shared;

using ScageBusinessLibrary;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;

/// <summary>
/// Data view model based.
/// </summary>
public interface IDataViewModelBased : IUndoableDataVm<IScageFile>
{
    /// <summary>
    /// Unit system.
    /// </summary>
    public EnumUnitSystem UnitSystem { get; }
}
