/*
 * A list of WPF DependencyObject items that adds nothing to List's own behavior.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace ScageCustomControls
{
    public class ScrolWrapListItemsSource : List<DependencyObject> {
        /// <summary>
        /// Creates an empty list; the body does nothing beyond the base constructor.
        /// </summary>
        public ScrolWrapListItemsSource()
        {


        }
    }

}
