/*
 * Pairs a table print section, whose constructor loads its XAML, with a view model whose Title
 * notifies bindings only when RaiseAll runs.
 */
using System.Windows;
using System.Windows.Controls;
using CommunityToolkit.Mvvm.ComponentModel;

namespace Scage.Printing.Sections;

public partial class TablePrintSection
{
    public TablePrintSection()
    {
        InitializeComponent();
    }
}

public class TablePrintSectionVm : ObservableRecipient
{
    public string Title { get; set; }

    public void RaiseAll()
    {
        OnPropertyChanged("Title");
    }
}
