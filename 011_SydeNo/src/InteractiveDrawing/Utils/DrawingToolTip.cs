/*
 * Builds a WPF ToolTip whose content is a Grid: a header row showing the name, then
 * name/value/unit entries laid out as two triples per row. The tooltip and grid are created
 * together on first access to either property, so entries can be added before CommonToolTip is
 * read. Each AddValue overload builds the name block and hands it to Add. Add alternates between
 * the left triple in columns 0 to 2 and the right triple in columns 3 to 5, and moves to the next
 * row after each right-hand entry.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace SydeNo.InteractiveDrawing.Utils
{
    public class DrawingToolTip
    {
        private readonly string _name;
        private ToolTip? _internalCommonToolTip;
        private Grid? _internalToolTipContent;
        /// <summary>
        /// Row 0 holds the header, so entries start at row 1.
        /// </summary>
        private int _currentRow = 1;
        /// <summary>
        /// True when the next entry goes in the left triple.
        /// </summary>
        private bool _isFirstColumn = true;

        public DrawingToolTip(string name)
        {
            _name = name;
        }

        public ToolTip CommonToolTip
        {
            get
            {
                if (_internalCommonToolTip == null)
                {
                    SetToolTip();
                }

                return _internalCommonToolTip!;
            }
        }

        private Grid ToolTipContent
        {
            get
            {
                if (_internalToolTipContent==null)
                {
                    SetToolTip();
                }

                return _internalToolTipContent!;
            }
        }

        private void SetToolTip()
        {

            _internalCommonToolTip = new ToolTip();
            
            _internalToolTipContent = new Grid();
            _internalToolTipContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto});
            _internalToolTipContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            _internalToolTipContent.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // Reading ToolTipContent here does not recurse, because the field was assigned just
            // above.
            ToolTipContent.RowDefinitions.Add(new RowDefinition
            {
                Height = GridLength.Auto
            });

            var tbName = new TextBlock { Text = _name };
            // Spans the header across both triples once the right-hand columns exist.
            Grid.SetColumnSpan(tbName, 6);
            Grid.SetRow(tbName, 0);
            Grid.SetColumn(tbName, 0);

            ToolTipContent.Children.Add(tbName);
            _internalCommonToolTip!.Content = ToolTipContent;
        }

        private void Add(TextBlock tbName, string value, string unit)
        {
            var startColIndex = _isFirstColumn ? 0 : 3;

            // The three right-hand columns are added once, on the first right-hand entry; the
            // count check keeps later entries from adding more.
            if (!_isFirstColumn && ToolTipContent.ColumnDefinitions.Count == 3)
            {
                _internalToolTipContent!.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                _internalToolTipContent!.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                _internalToolTipContent!.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }

            ToolTipContent.RowDefinitions.Add(new RowDefinition());
            
            var margin = tbName.Margin;
            // The wider left margin on the right triple separates it from the left one; the right
            // margin of 10 spaces the name from its value.
            if (_isFirstColumn)
            {
                margin.Left = 8;
            }
            else
            {
                margin.Left = 15;
            }

            margin.Right = 10;
            tbName.Margin = margin;
            
            Grid.SetColumn(tbName, startColIndex);
            Grid.SetRow(tbName, _currentRow);
            
            var tbValue = new TextBlock { Text = value,TextAlignment = TextAlignment.Right};
            Grid.SetColumn(tbValue, startColIndex + 1);
            Grid.SetRow(tbValue, _currentRow);

            var tbUnit = new TextBlock { Text = unit };
            margin = tbUnit.Margin;
            margin.Left = 8;
            tbUnit.Margin = margin;
            Grid.SetColumn(tbUnit, startColIndex + 2);
            Grid.SetRow(tbUnit, _currentRow);

            ToolTipContent.Children.Add(tbName);
            ToolTipContent.Children.Add(tbValue);
            ToolTipContent.Children.Add(tbUnit);
            
            // Example: three entries go to row 1 left, row 1 right, then row 2 left.
            if (!_isFirstColumn)
            {
                _currentRow++;
            }

            _isFirstColumn = !_isFirstColumn;
        }

        /// <summary>
        /// Name and subscript are separate runs in one TextBlock; for example "Z" with "max" shows
        /// the second run lowered as a subscript.
        /// </summary>
        public void AddValue(string name, string subscript, string value, string unit)
        {
            var tbName = new TextBlock();
            var tbNameText = new Run();
            tbNameText.Text = name;
            tbNameText.BaselineAlignment = BaselineAlignment.Baseline;
            tbName.Inlines.Add(tbNameText);
            var tbSubScript = new Run();
            tbSubScript.Text = subscript;
            tbSubScript.BaselineAlignment = BaselineAlignment.Subscript;
            tbName.Inlines.Add(tbSubScript);

            Add(tbName, value, unit);
        }

        public void AddValue(string name, string value, string unit)
        {
            var tbName = new TextBlock {Text = name};
            Add(tbName, value, unit);
        }
    }
}
