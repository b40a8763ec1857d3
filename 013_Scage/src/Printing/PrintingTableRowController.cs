#region

using System;
using System.Collections;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

#endregion

namespace Scage.Printing
{
    /// <summary>
    /// A behavior class for <see cref="T:System.Windows.Documents.TableRowGroup" /> that
    /// will let you bind an <see cref="T:System.Collections.IEnumerable" /> to its ItemsSource.
    /// </summary>
    /// <seealso cref="T:System.Windows.DependencyObject" />
    public class TableRowGroupGeneratorBehavior : DependencyObject
    {
        #region Public/Internal Static Attached Properties

        /// <summary>
        /// The template resource name property.
        /// </summary>
        public static readonly DependencyProperty TemplateResourceNameProperty =
            DependencyProperty.RegisterAttached("TemplateResourceName", typeof(string), typeof(TableRowGroupGeneratorBehavior),
                new UIPropertyMetadata(null, OnTableRowGroupGeneratorChanged));

        /// <summary>
        /// The TextAlignment of each row.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty =
            DependencyProperty.RegisterAttached("TextAlignment",
                typeof(TextAlignment), typeof(TableRowGroupGeneratorBehavior), new PropertyMetadata(TextAlignment.Center));

        /// <summary>
        /// The AlternateRowColor background property.
        /// </summary>
        public static readonly DependencyProperty AlternateRowColorProperty =
            DependencyProperty.RegisterAttached("AlternateRowColor", typeof(Color), typeof(TableRowGroupGeneratorBehavior),
                new PropertyMetadata(default(Color)));

        /// <summary>
        /// The table row group source property.
        /// </summary>
        public static readonly DependencyProperty TableRowGroupSourceProperty =
            DependencyProperty.RegisterAttached("TableRowGroupSource", typeof(IEnumerable), typeof(TableRowGroupGeneratorBehavior),
                new UIPropertyMetadata(null, OnTableRowGroupGeneratorChanged));

        #endregion

        #region Public/Internal Static Methods

        /// <summary>
        /// Gets the name of the template resource.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Windows.DependencyObject"/>.</param>
        /// <returns>The template resource</returns>
        public static string GetTemplateResourceName(DependencyObject obj)
        {
            return (string)obj.GetValue(TemplateResourceNameProperty);
        }

        /// <summary>
        /// Sets the <see cref="T:System.String"/>. value.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Windows.DependencyObject" />.</param>
        /// <param name="value">The value.</param>
        public static void SetTemplateResourceName(DependencyObject obj, string value)
        {
            obj.SetValue(TemplateResourceNameProperty, value);
        }

        /// <summary>
        /// Gets the text alignment.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Windows.DependencyObject" />.</param>
        /// <returns>The <see cref="TextAlignment" />.</returns>
        public static TextAlignment GetTextAlignment(DependencyObject obj)
        {
            return (TextAlignment)obj.GetValue(TextAlignmentProperty);
        }

        /// <summary>
        /// Sets the text alignment.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Windows.DependencyObject" />.</param>
        /// <param name="value">The <see cref="TextAlignment" />.</param>
        public static void SetTextAlignment(DependencyObject obj, TextAlignment value)
        {
            obj.SetValue(TextAlignmentProperty, value);
        }

        /// <summary>
        /// Gets the alternate row color.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Windows.DependencyObject" />.</param>
        /// <returns>The <see cref="Color" />.</returns>
        public static Color GetAlternateRowColor(DependencyObject element)
        {
            return (Color)element.GetValue(AlternateRowColorProperty);
        }

        /// <summary>
        /// Sets the alternate row color.
        /// </summary>
        /// <param name="element">The <see cref="T:System.Windows.DependencyObject" />.</param>
        /// <param name="value">The <see cref="Color" />.</param>
        public static void SetAlternateRowColor(DependencyObject element, Color value)
        {
            element.SetValue(AlternateRowColorProperty, value);
        }

        /// <summary>
        /// Gets the table row group source.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Windows.DependencyObject"/>.</param>
        /// <returns>The <see cref="IEnumerable"/>.</returns>
        public static IEnumerable GetTableRowGroupSource(DependencyObject obj)
        {
            return (IEnumerable)obj.GetValue(TableRowGroupSourceProperty);
        }

        /// <summary>
        /// Sets the table row group source.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Windows.DependencyObject"/>.</param>
        /// <param name="value">The <see cref="IEnumerable"/> value.</param>
        public static void SetTableRowGroupSource(DependencyObject obj, IEnumerable value)
        {
            obj.SetValue(TableRowGroupSourceProperty, value);
        }

        #endregion

        #region Private Static Methods

        /// <summary>
        /// Runs when either the template name or the source changes, whichever is set last; rows
        /// are only built once both are non-null. Existing rows are cleared before the rows are
        /// built again, so setting either property again replaces every row.
        /// </summary>
        private static void OnTableRowGroupGeneratorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Any other target throws, so the attached properties must only be set on a
            // TableRowGroup.
            TableRowGroup parent = d as TableRowGroup;
            if (parent == null)
                throw new Exception("TableRowGroupGeneratorBehavior can only be used with TableRowGroup.");

            IEnumerable source = GetTableRowGroupSource(parent);
            string styleName = GetTemplateResourceName(parent);
            Color backgroundColor = GetAlternateRowColor(parent);

            if (source != null && styleName != null)
            {
                parent.Rows.Clear();
                foreach (object item in source)
                {
                    // The resource is looked up again for each item, so an empty source never
                    // checks that the resource exists or is an ArrayList.
                    ArrayList inlines = parent.FindResource(styleName) as ArrayList;
                    if (inlines == null)
                        throw new Exception("TemplateResourceName should be the name of an ArrayList resource " +
                                            "containing Inline objects.");

                    TableRow row = new TableRow();
                    row.DataContext = item;

                    // The same Inline objects from the one shared resource are added to every row;
                    // an Inline can only have one parent, so a second item may fail here.
                    foreach (Inline elem in inlines)
                    {
                        Paragraph par = new Paragraph();
                        par.TextAlignment = GetTextAlignment(parent);
                        TableCell cell = new TableCell(par);
                        // Rows.Count is read before this row is added, so the first, third, fifth
                        // rows (counts 0, 2, 4) get the colour. With the default colour the brush
                        // is transparent.
                        if (parent.Rows.Count % 2 == 0)
                            cell.Background = new SolidColorBrush(backgroundColor);

                        // The Inline takes the row's DataContext, so bindings inside it resolve
                        // against the current item.
                        par.Inlines.Add(elem);
                        row.Cells.Add(cell);
                    }

                    parent.Rows.Add(row);
                }
            }
        }

        #endregion
    }
}
