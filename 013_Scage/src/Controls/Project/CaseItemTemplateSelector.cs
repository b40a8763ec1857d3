using System.Windows;
using System.Windows.Controls;
using ViewModels.ViewModel.Project;

namespace Scage.Controls.Project
{
  public class CaseItemTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// AddCase items get AddCaseTemplate and all other items get CaseTemplate. Both keys must
    /// resolve from the container's resources, because FindResource throws when a key is missing.
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      var itemAsFrameworkElement = container as FrameworkElement;

      if (item is AddCase)
      {
        // item is a AddCase object
        return itemAsFrameworkElement.FindResource("AddCaseTemplate") as DataTemplate;
      }
      else
      {
        // any other item falls back to the case template
        return itemAsFrameworkElement.FindResource("CaseTemplate") as DataTemplate;
      }
    }
  }
}
