using System.Windows.Controls;

namespace Scage.Controls.PhasesEnvelopes
{
  /// <summary>
  /// Interaction logic for Envelopes.xaml
  /// </summary>
  public partial class Envelopes : UserControl
  {
    /// <summary>
    /// InitializeComponent loads the XAML layout; this code-behind holds no other logic.
    /// </summary>
    public Envelopes()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// The rows selected among the unassigned phases are the ones the envelope's "assign to
    /// several phases" command moves into it.
    /// </summary>
    private void UnassignedPhases_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (this.DataContext is ViewModels.ViewModel.PhasesEnvelopes.EnvelopesViewModel viewModel)
        viewModel.SelectedUnassignedPhases = ((DataGrid)sender).SelectedItems;
    }
  }
}
