/*
 * Declares the editor for one phase source. It wraps the source and an infos provider and lets the
 * user pick the source type and wall choice. It holds the internal effort file path beside a
 * read-only name, and offers two file-picking commands.
 */
using System.Collections.Generic;
using ViewModels.Shared;
using ViewModels.ViewModel.Shared;
using System.Windows.Input;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.GenericProviders;

namespace ViewModels.ViewModel.PhasesEnvelopes
{
    public interface IPhaseSourceViewModel: IDataViewModelBased
    {
        IPhaseSource PhaseSource { get; }
        IPhasagesInfosProvider InfosProvider { get; }
        string InternalEffortFileName { get; }
        string InternalEffortFile { get; set; }
        EnumWallChoice SelectedWallChoice { get; set; }
        bool ImportEnvelopesFromKrea { get; set; }
        /// <summary>
        /// Read-only companion to the settable import flag above; every Show flag in this interface
        /// is read-only.
        /// </summary>
        bool ShowImportEnvelopesFromKrea { get; }
        ICommand SelectFileCommand { get; }
        ICommand SelectUlsFileCommand { get; }
        EnumPhaseSourceType SelectedSource { get; set; }
        bool ShowRefLevel { get; }
        bool ShowDoubleWallSelector { get; }
        bool ShowCreationWizard { get; }
        bool ShowExcelHelp { get; }
        /// <summary>
        /// The only method; it returns a List&lt;IPhase&gt; rather than a read-only view.
        /// </summary>
        List<IPhase> ReloadPhasesList();
    }
}
