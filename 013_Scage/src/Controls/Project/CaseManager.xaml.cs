/*
 * Loads the case manager's markup and replaces the scroll viewer's default wheel scrolling with
 * one line per wheel event.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Scage.Controls.Project
{
  public partial class CaseManager : UserControl
  {
    public CaseManager()
    {
      this.InitializeComponent();
    }

    private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
      var scrollViewer = (sender as ScrollViewer);

      // A zero or negative Delta scrolls down.
      if (e.Delta > 0)
      {
        scrollViewer.LineUp();
      }
      else
      {
        scrollViewer.LineDown();
      }
      e.Handled = true;
    }
  }
}
