/*
 * Declares the common contract for one editable design line. It is generic over a parameter type
 * constrained to IDesignParameters, undoable over the project file, and carries a number, both
 * situation enums and a unit system.
 */
using ScageBusinessLibrary;
using ScageBusinessLibrary.Wall;
using SydeNo.ModelUtils;
using SydeNo.ObservableObjects;
using SydeNo.ViewModels;
using ViewModels.ObservableModels;

namespace ViewModels.ViewModel.Data
{
    public interface ILineDesignViewModel<TDesignParameters>: IUndoableDataVm<IScageFile>, IViewModelBased where TDesignParameters: IDesignParameters
    {
        int Number { get; set; }
        TDesignParameters DesignParameters { get; }
        EnumUlsSituation UlsSituation { get; set; }
        EnumSlsSituation SlsSituation { get; set; }
        /// <summary>
        /// Read-only text counterparts of the settable situation enums above.
        /// </summary>
        string UlsSituationName { get; }
        string SlsSituationName { get; }
        EnumUnitSystem UnitSystem { get; }
    }
}
