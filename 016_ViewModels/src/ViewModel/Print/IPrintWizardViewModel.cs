/*
 * Declares the print wizard: the current file, an observable collection of print-case view models,
 * an EnablePrint flag, a settable main view model and a settable OnDataChanged callback.
 */
using System;
using System.Collections.ObjectModel;
using ScageBusinessLibrary;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.Print
{
    public interface IPrintWizardViewModel: IUndoableDataVm<IScageFile>
    {
        Action OnDataChanged { get; set; }
        IMainViewModel MainViewModel { get; set; }
        IScageFile CurrentFile { get; }
        ObservableCollection<IPrintCaseViewModel> Cases { get; }
        bool EnablePrint { get; }
    }
}
