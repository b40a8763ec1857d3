/*
 * Builds WPF paths and text blocks for one item on demand: the first read of Shapes or Texts calls
 * Render, which creates both lists, lets the subclass's Draw fill them, then styles every element.
 * Styling links all elements of the object, so hovering any path or text switches every path to
 * its selection thickness, geometry and color and makes every bold-on-hover text bold. Paths are
 * drawn in model units, then scaled and offset by the margins of the shared scaling parameters;
 * texts are positioned in screen units and only offset.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Shapes;
using Common;
using SydeNo.InteractiveDrawing.Control;
using SydeNo.InteractiveDrawing.ViewModel;

namespace SydeNo.InteractiveDrawing.Utils
{
    public abstract class DrawingObject<T> : IDrawingObject<T>
    {
        /// <summary>
        /// Supplies scale and margins both for building geometry in DrawDistanceOnZ and for the
        /// render transforms.
        /// </summary>
        protected readonly IScalingParameters _scale;
        /// <summary>
        /// Created with the text "-"; its CommonToolTip is set on every path and text of this
        /// object.
        /// </summary>
        protected DrawingToolTip _toolTip;
        /// <summary>
        /// Null until the first render, and a null list is what makes Shapes or Texts call Render,
        /// so Draw and its helpers must add through these fields.
        /// </summary>
        protected List<ReactivePath> _shapes;
        protected List<PositionableTextBlock> _texts;

        /// <summary>
        /// Where a rotated label sits along a dimension: at the start, centered between start and
        /// end, or at the end.
        /// </summary>
        protected enum TextVerticalAlignment
        {
            Top,
            Middle,
            Bottom
        }

        /// <summary>
        /// Called only from Render, after both lists exist; it adds elements to _shapes and _texts.
        /// </summary>
        protected abstract void Draw();

        protected DrawingObject(T item, IScalingParameters scale)
        {
            _scale = scale;
            Item = item;
            _toolTip = new DrawingToolTip("-");
        }

        public double X { get; }
        public double Y { get; }

        public T Item { get; }

        public List<ReactivePath> Shapes
        {
            get
            {
                if (_shapes == null)
                {
                    Render();
                }
                return _shapes;
            }
        }

        public List<PositionableTextBlock> Texts
        {
            get
            {
                if (_texts == null)
                {
                    Render();
                }
                return _texts;
            }
        }


        /// <summary>
        /// The lists are created before Draw because Draw's helpers add to the fields directly.
        /// PrepareControl then reads them through the properties, which no longer recurse because
        /// the fields are set.
        /// </summary>
        private void Render()
        {
            _shapes = new List<ReactivePath>();
            _texts = new List<PositionableTextBlock>();
            Draw();
            PrepareControl();
        }

        /// <summary>
        /// Formats with the invariant culture so the decimal separator is always a dot, as path
        /// markup needs; 1.5 gives "1.5" even where the current culture would write "1,5".
        /// </summary>
        protected string Ct(double value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Paths are styled before texts, each against the full lists, so every element gets
        /// triggers for every other element of this object.
        /// </summary>
        private void PrepareControl()
        {
            foreach (ReactivePath shape in Shapes)
            {
                SetPathStyle(shape);
            }
            foreach (PositionableTextBlock tb in Texts)
            {
                SetTextBlockStyle(tb);
            }
        }

        private void SetTextBlockStyle(PositionableTextBlock tb)
        {
            // Null when the text is not bold-on-hover; the null checks below skip such triggers.
            Trigger tbTriggerOnMouseOver = GetTextBlockTriggerOnMouseOver(tb);
            Style tbStyle = GetTextBlockStyle(tb);

            if (tbTriggerOnMouseOver != null)
            {
                tbStyle.Triggers.Add(tbTriggerOnMouseOver);
            }

            foreach (ReactivePath shapePathOther in Shapes)
            {
                DataTrigger dataTriggerOnOtherComponentMouseOver =
                    GetTextBlockDataTriggerOnOtherComponentMouseOver(shapePathOther.Shape, tb);
                if (dataTriggerOnOtherComponentMouseOver != null)
                {
                    tbStyle.Triggers.Add(dataTriggerOnOtherComponentMouseOver);
                }
            }

            // The text's own hover is already handled by the Trigger above, so the text itself is
            // skipped here.
            foreach (PositionableTextBlock tbO in Texts)
            {
                if (tbO != tb)
                {
                    DataTrigger dataTriggerOnOtherComponentMouseOver =
                        GetTextBlockDataTriggerOnOtherComponentMouseOver(tbO, tb);
                    if (dataTriggerOnOtherComponentMouseOver != null)
                    {
                        tbStyle.Triggers.Add(dataTriggerOnOtherComponentMouseOver);
                    }
                }
            }

            tb.Style = tbStyle;
            
            // The tooltip appears after 500 ms and stays for up to 1,000,000,000 ms, about 11.6
            // days, so in practice it stays while the pointer remains over the element.
            ToolTipService.SetInitialShowDelay(tb, 500);
            ToolTipService.SetShowDuration(tb, 1000000000);
        }

        private void SetPathStyle(ReactivePath shape)
        {
            Trigger triggerOnMouseOver = GetPathTriggerOnMouseOver(shape); // means that shape is mouse over this object
            Style style = GetPathStyle(shape);
            // Path triggers are never null, so they are added without checks. A path reacts to
            // hovering over any text, whatever that text's IsBoldOnMouseOver.
            style.Triggers.Add(triggerOnMouseOver);
            foreach (ReactivePath shapeOtherPath in Shapes)
            {
                if (shapeOtherPath != shape)
                {
                    // means that shape is mouse over another object on this object, so modify 
                    DataTrigger dataTriggerOnOtherComponentMouseOver = GetPathDataTriggerOnOtherComponentMouseOver(shapeOtherPath.Shape, shape);
                    style.Triggers.Add(dataTriggerOnOtherComponentMouseOver);
                }
            }

            foreach (PositionableTextBlock tbO in Texts)
            {
                DataTrigger dataTriggerOnOtherComponentMouseOver = GetPathDataTriggerOnOtherComponentMouseOver(tbO, shape);
                style.Triggers.Add(dataTriggerOnOtherComponentMouseOver);
            }
            
            shape.Shape.Style = style;
            ToolTipService.SetInitialShowDelay(shape.Shape, 500);
            ToolTipService.SetShowDuration(shape.Shape, 1000000000);
        }

        private Style GetPathStyle(ReactivePath shape)
        {
            // Based on the Path's current style, so earlier setters still apply unless overridden
            // here. Visuals are set through setters instead of local values so that style triggers
            // can replace them.
            var style = new Style(typeof(Path), shape.Shape.Style);
            style.Setters.Add(new Setter
            {
                Property = Path.StrokeThicknessProperty, Value = shape.Thickness
            });

            style.Setters.Add(new Setter
            {
                Property = Path.FillProperty, Value = shape.Color
            });

            style.Setters.Add(new Setter
            {
                Property = Path.DataProperty,
                Value = shape.Geometry
            });
            // Stroke and fill both use Color, so closed shapes are filled with their outline
            // color.
            style.Setters.Add(new Setter
            {
                Property = Path.StrokeProperty, Value = shape.Color
            });

            // _toolTip is also added here (else the other setter redefine the tooltip)
            style.Setters.Add(new Setter
            {
                Property = Path.ToolTipProperty,
                Value = _toolTip.CommonToolTip
            });
            // Scale runs before translate, so a model point x maps to x * Scale + Xmargin; with
            // Scale 2 and Xmargin 10, x = 5 lands at 20. The margins are therefore in screen
            // units.
            var transformGroup = new TransformGroup();
            transformGroup.Children.Add(new ScaleTransform(_scale.Scale, _scale.Scale));
            transformGroup.Children.Add(new TranslateTransform(_scale.Xmargin, _scale.Ymargin));
            style.Setters.Add(new Setter
            {
                Property = UIElement.RenderTransformProperty,
                Value = transformGroup
            });
            return style;
        }

        /// <summary>
        /// Applies while the pointer is over this path and swaps in the selection values, which
        /// fall back to the normal ones when unset.
        /// </summary>
        private Trigger GetPathTriggerOnMouseOver(ReactivePath shape)
        {
            var thicknessSetter = new Setter
            {
                Property = Path.StrokeThicknessProperty,
                Value = shape.ThicknessOnSelection
            };

            var dataSetter = new Setter
            {
                Property = Path.DataProperty,
                Value = shape.GeometryOnSelection
            };

            var colorSetter = new Setter
            {
                Property = Path.StrokeProperty,
                Value = shape.ColorOnSelection
            };
            var colorFillSetter = new Setter
            {
                Property = Path.FillProperty,
                Value = shape.ColorOnSelection
            };

            var trigger = new Trigger
            {
                Property = UIElement.IsMouseOverProperty,
                Value = true
            };
            trigger.Setters.Add(thicknessSetter);
            trigger.Setters.Add(dataSetter);
            trigger.Setters.Add(colorSetter);
            trigger.Setters.Add(colorFillSetter);

            return trigger;
        }

        private Style GetTextBlockStyle(TextBlock tb)
        {
            var style = new Style(typeof(TextBlock), tb.Style);

            // _toolTip is added here (else the other setter redefine the tooltip)
            style.Setters.Add(new Setter
            {
                Property = TextBlock.ToolTipProperty,
                Value = _toolTip.CommonToolTip
            });

            style.Setters.Add(new Setter
            {
                Property = TextBlock.FontFamilyProperty,
                Value = new FontFamily("Arial")
            });

            var transformGroup = new TransformGroup();
            // Text positions are already multiplied by the scale, so the margins are applied
            // unscaled here, matching the path transform in screen units.
            transformGroup.Children.Add(new TranslateTransform(_scale.Xmargin, _scale.Ymargin));
            style.Setters.Add(new Setter
            {
                Property = TextBlock.RenderTransformProperty,
                Value = transformGroup
            });


            return style;
        }

        private Trigger GetTextBlockTriggerOnMouseOver(PositionableTextBlock tb)
        {
            // A text not flagged bold-on-hover gets no trigger, so it never changes when hovered.
            if (!tb.IsBoldOnMouseOver)
            {
                return null;
            }

            var fontWeightSetter = new Setter
            {
                Property = TextBlock.FontWeightProperty,
                Value = FontWeights.Bold
            };

            var trigger = new Trigger
            {
                Property = UIElement.IsMouseOverProperty,
                Value = true
            };
            trigger.Setters.Add(fontWeightSetter);

            return trigger;
        }

        /// <summary>
        /// Builds a trigger for pathToApply that is bound to another element's IsMouseOver, so the
        /// path shows its selection look while that element is hovered.
        /// </summary>
        private DataTrigger GetPathDataTriggerOnOtherComponentMouseOver(FrameworkElement element, ReactivePath pathToApply)
        {
            var thicknessSetter = new Setter
            {
                Property = Path.StrokeThicknessProperty,
                Value = pathToApply.ThicknessOnSelection
            };

            var dataSetter = new Setter
            {
                Property = Path.DataProperty,
                Value = pathToApply.GeometryOnSelection
            };

            var colorSetter = new Setter
            {
                Property = Path.StrokeProperty,
                Value = pathToApply.ColorOnSelection
            };

            var colorFillSetter = new Setter
            {
                Property = Path.FillProperty,
                Value = pathToApply.ColorOnSelection
            };

            var trigger = new DataTrigger
            {
                Binding = new Binding
                {
                    Source = element,
                    Path = new PropertyPath("IsMouseOver"),
                },
                Value = true
            };
            trigger.Setters.Add(thicknessSetter);
            trigger.Setters.Add(dataSetter);
            trigger.Setters.Add(colorSetter);
            trigger.Setters.Add(colorFillSetter);

            return trigger;
        }

        private DataTrigger GetTextBlockDataTriggerOnOtherComponentMouseOver(FrameworkElement element, PositionableTextBlock tbToApply)
        {
            // A text not flagged bold-on-hover does not react to other elements either.
            if (!tbToApply.IsBoldOnMouseOver)
            {
                return null;
            }

            var fontWeightSetter = new Setter
            {
                Property = TextBlock.FontWeightProperty,
                Value = FontWeights.Bold
            };

            var trigger = new DataTrigger
            {
                Binding = new Binding
                {
                    Source = element,
                    Path = new PropertyPath("IsMouseOver"),
                },
                Value = true
            };
            trigger.Setters.Add(fontWeightSetter);

            return trigger;
        }

        /// <summary>
        /// Draws a vertical dimension between model coordinates start and end at x: two horizontal
        /// ticks and a connecting line, plus a label rotated to read upward. It must be called from
        /// Draw, because it adds to the lists directly.
        /// </summary>
        protected void DrawDistanceOnZ(double start, double end, double x, string text, bool drawLine = true, int fontSize = 10,
            bool isBoldOnMouseOver = true, TextVerticalAlignment textVerticalAlignment = TextVerticalAlignment.Middle)
        {
            if (drawLine)
            {
                // The offsets are divided by Scale so that after the render transform they sit 7,
                // 10 and 13 screen units left of x. With Scale 2 and x = 100, the tick spans 93.5
                // to 96.5 and the line sits at 95, which gives 187 to 193 and 190 on screen.
                var shape = new ReactivePath
                {
                    Thickness = 0.1,
                    ThicknessOnSelection = 0.2,
                    Geometry = Geometry.Parse(
                        $"M {(x - 7 / _scale.Scale).ToStrInvariant()},{start.ToStrInvariant()} L {(x - 13 / _scale.Scale).ToStrInvariant()},{start.ToStrInvariant()}")
                };
                _shapes.Add(shape);

                var shape2 = new ReactivePath
                {
                    Thickness = 0.1,
                    ThicknessOnSelection = 0.2,
                    Geometry = Geometry.Parse(
                        $"M {(x - 10 / _scale.Scale).ToStrInvariant()},{start.ToStrInvariant()} L {(x - 10 / _scale.Scale).ToStrInvariant()},{end.ToStrInvariant()}")
                };
                _shapes.Add(shape2);

                // In path markup, point pairs after M with no command letter are drawn as line
                // segments, so this draws the end tick the same way as the first one.
                var shape3 = new ReactivePath
                {
                    Thickness = 0.1,
                    ThicknessOnSelection = 0.2,
                    Geometry = Geometry.Parse(
                        $"M {(x - 7 / _scale.Scale).ToStrInvariant()},{end.ToStrInvariant()} {(x - 13 / _scale.Scale).ToStrInvariant()},{end.ToStrInvariant()}")
                };
                _shapes.Add(shape3);
            }

            var tb = new PositionableTextBlock(1, fontSize);
            tb.IsBoldOnMouseOver = isBoldOnMouseOver;
            tb.Text = text;
            // Measured with ample room so that DesiredSize holds the unrotated text size before
            // layout.
            Size size = new Size(1000, 1000);
            tb.Measure(size);
            // The label is rotated by -90 below, so its vertical extent on screen is
            // DesiredSize.Width. For Middle with Scale 2, start 0, end 100, width 40 and height
            // 12, Y = 100 - 20 - 12 = 68.
            switch (textVerticalAlignment)
            {
                case TextVerticalAlignment.Top:
                    tb.Y = (start * _scale.Scale) - tb.DesiredSize.Height;
                    break;
                case TextVerticalAlignment.Middle:
                    tb.Y = (start * _scale.Scale + end * _scale.Scale) / 2 - tb.DesiredSize.Width / 2 - tb.DesiredSize.Height;
                    break;
                case TextVerticalAlignment.Bottom:
                    tb.Y = (end * _scale.Scale) - tb.DesiredSize.Width - tb.DesiredSize.Height;
                    break;
            }

            // Places the label left of the dimension line, which sits 10 screen units left of x.
            // With x = 100, Scale 2 and height 12, X = 178, or 186 when no line is drawn.
            if (drawLine)
            {
                tb.X = x * _scale.Scale - 10 - tb.DesiredSize.Height;
            }
            else
            {
                tb.X = x * _scale.Scale - 2 - tb.DesiredSize.Height;
            }
            var rotate = new RotateTransform(-90); // rotate items to display point values vertically
            // Unlike the style's RenderTransform, a LayoutTransform takes part in layout, so the
            // text occupies its rotated size.
            tb.LayoutTransform = rotate;

            _texts.Add(tb);
        }
    }
}
