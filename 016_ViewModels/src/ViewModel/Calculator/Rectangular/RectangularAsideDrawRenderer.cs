/*
 * Builds the chart series for a schematic cross-section drawing of a rectangular section, for
 * either the SLS or the ULS result selected by the caller. GetAsideDrawSeries stores that choice
 * in a field and then calls private helpers in a fixed order: an invisible framing series, the
 * shaded compressed zone with its boundary line, the section outline, then the top and bottom
 * steel bars. The helpers read the stored choice, so they give correct results only when called
 * through GetAsideDrawSeries. Coordinates are in meters, with the origin at the centre of the
 * section.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using SydeNo.GraphWithTable.ViewModel;
using ViewModels.ViewModel.Charts;

namespace ViewModels.ViewModel.Calculator.Rectangular
{
    public class RectangularAsideDrawRenderer : IRectangularAsideDrawRenderer
    {
        /// <summary>
        /// Written at the start of each GetAsideDrawSeries call and read by the solicited-zone and
        /// bar helpers.
        /// </summary>
        private EnumSlsUls _selectedGraph;
        public IGraphWithTableViewModel ChartModel { get; set; }
        /// <summary>
        /// ChartModel must be assigned before this call, because the framing series writes the X
        /// bounds into it.
        /// </summary>
        public ISeriesCollection GetAsideDrawSeries(ISectionResults results, ICalculationParameters calcParameters, ISectionCalculationParameters designParameters, EnumSlsUls selectedGraph)
        {
            var series = new SeriesCollection();
            _selectedGraph = selectedGraph;
            series.Add(TransparentOthonormalizedYSeries(false, calcParameters));
            var solicitedRectangleSeries = GetSolicitedRectangleSeries(results, calcParameters, designParameters);
            foreach (var serie in solicitedRectangleSeries)
                series.Add(serie);
            series.Add(GetSectionBoundSeries(calcParameters));
            series.Add(GetTopRectangleSeries(results, calcParameters, designParameters));
            series.Add(GetBottomRectangleSeries(results, calcParameters, designParameters));
            return series;
        }

        /// <summary>
        /// Shades the band between one face and the depth x, and draws a dashed line at depth x.
        /// For example, with Thickness 0.4 and x 0.1, the band runs from y 0.2 down to y 0.1.
        /// </summary>
        private IEnumerable<ISeries> GetSolicitedRectangleSeries(ISectionResults результаты, ICalculationParameters расчетныеПараметры, ISectionCalculationParameters параметрыРасчёта)
        {
            ISeries фон = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<OxyPlot.DataPoint>(),
                LineStyle = OxyPlot.LineStyle.Solid,
                StrokeThickness = 4,
                Color = Color.FromArgb(20, 255, 140, 0),
                Filled = true,
                FillColor = Color.FromArgb(20, 255, 140, 0)
            };

            var геом = расчетныеПараметры.RectangularSectionGeometry;
            double полезный = геом.Thickness.Meters / 2;
            // With no results, an empty collection is returned and no zone is drawn.
            if (результаты == null)
                return new ObservableCollection<ISeries>();

            // ULS uses CompressedConcreteHeightReal and SLS uses X. The positive-flexural result
            // is taken when the matching MPos is above zero; otherwise the negative-flexural
            // result is used.
            double x;
            if (_selectedGraph == EnumSlsUls.Uls)
                x = параметрыРасчёта.LoadSection.Uls.MPos.Value > 0
                    ? результаты.Design.Uls.PositiveFlexural.CompressedConcreteHeightReal.Meters
                    : результаты.Design.Uls.NegativeFlexural.CompressedConcreteHeightReal.Meters;
            else
                x = параметрыРасчёта.LoadSection.Sls.MPos.Value > 0
                    ? результаты.Design.Sls.PositiveFlexural.X.Meters
                    : результаты.Design.Sls.NegativeFlexural.X.Meters;

            // Converts the depth measured from the top face into a y coordinate.
            double y = полезный - x;

            // A negative moment without a positive one flips the zone to the other face by
            // mirroring both the face and the axis about mid-depth.
            if (_selectedGraph == EnumSlsUls.Uls && параметрыРасчёта.LoadSection.Uls.MNeg.Value < 0 && !(параметрыРасчёта.LoadSection.Uls.MPos.Value > 0) ||
                _selectedGraph == EnumSlsUls.Sls && параметрыРасчёта.LoadSection.Sls.MNeg.Value < 0 && !(параметрыРасчёта.LoadSection.Sls.MPos.Value > 0))
            {
                // Mirroring both values turns the earlier example into a band from -0.2 to -0.1,
                // measured from the bottom face.
                y = -y;
                полезный = -полезный;
            }

            // The band spans the full section width. AddRectangle skips it when x is zero, because
            // y then equals the face.
            AddRectangle(ref фон, -геом.Width.Meters / 2, полезный, геом.Width.Meters / 2, y);

            var линия = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<OxyPlot.DataPoint>
                {
                    new OxyPlot.DataPoint(-геом.Width.Meters / 2, y),
                    new OxyPlot.DataPoint(геом.Width.Meters / 2, y)
                },
                LineStyle = OxyPlot.LineStyle.Dash,
                StrokeThickness = 2,
                Color = Colors.Chocolate
            };

            return new ObservableCollection<ISeries> { фон, линия };
        }

        /// <summary>
        /// Returns a transparent two-point series whose corners span a padded box around the
        /// section. The box's width-to-height ratio matches 412:257. When zeroX is false, the box's
        /// X range is also pushed into ChartModel.
        /// </summary>
        public ISeries TransparentOthonormalizedYSeries(bool zeroX, ICalculationParameters calcParams)
        {
            var otSeries = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<OxyPlot.DataPoint>(),
                LineStyle = OxyPlot.LineStyle.Solid,
                StrokeThickness = 1,
                Color = Colors.Transparent,
            };

            var фигура = calcParams.RectangularSectionGeometry;
            double верх = фигура.Thickness.Meters / 2;
            double низ = -фигура.Thickness.Meters / 2;
            double право = фигура.Width.Meters / 2;
            double лево = -фигура.Width.Meters / 2;

            double отступ = 0.2;

            double ширинаперо = фигура.Thickness.Meters;
            double длинаперо = фигура.Width.Meters;

            // The height is padded by 20% of the thickness on each side, and the width by 45% of
            // the width on each side.
            верх += ширинаперо * отступ;
            низ -= ширинаперо * отступ;
            право += длинаперо * 0.45;
            лево -= длинаперо * 0.45;

            double cpointX = (право + лево) / 2;
            double cpointY = (верх + низ) / 2;

            ширинаперо = Math.Abs(верх - низ);
            длинаперо = Math.Abs(право - лево);

            // The limiting direction is the one with the smaller coefficient. The other dimension
            // is then stretched to keep the 412:257 ratio. For example, Width 1.0 and Thickness
            // 0.2 pad to 1.9 by 0.28. The width limits, at 412/1.9 ≈ 216.8, so the height becomes
            // 257/216.8 ≈ 1.185 and y spans about ±0.593.
            double fitCoeffWidth = 412 / длинаперо;
            double fitCoeffHeight = 257 / ширинаперо;
            double fitCoeff = Math.Min(fitCoeffWidth, fitCoeffHeight);

            if (fitCoeff == fitCoeffWidth)
            {
                fitCoeff = 412 / длинаперо;
                ширинаперо = 257 / fitCoeff;
            }
            else
            {
                fitCoeff = 257 / ширинаперо;
                длинаперо = 412 / fitCoeff;
            }

            // With zeroX true, both X values collapse to 0, so only the vertical extent is framed.
            лево = zeroX ? 0 : cpointX - длинаперо / 2;
            право = zeroX ? 0 : лево + длинаперо;
            низ = cpointY - ширинаперо / 2;
            верх = низ + ширинаперо;

            otSeries.DataPointValues.Add(new OxyPlot.DataPoint(лево, низ));
            otSeries.DataPointValues.Add(new OxyPlot.DataPoint(право, верх));

            // The X bounds are written only for the full box, so a zeroX call leaves the chart
            // range untouched.
            if (!zeroX)
            {
                ChartModel.GraphXMaxValue = право;
                ChartModel.GraphXMinValue = лево;
            }

            return otSeries;
        }

        /// <summary>
        /// Draws the bottom bar from AsLeft. It is 10% of the thickness high and centred Dbottom
        /// above the bottom face.
        /// </summary>
        private ISeries GetBottomRectangleSeries(ISectionResults результаты, ICalculationParameters расчетныеПараметры, ISectionCalculationParameters параметрыРасчёта)
        {
            ISeries нижнийАрмРяд = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<OxyPlot.DataPoint>(),
                LineStyle = OxyPlot.LineStyle.Solid,
                StrokeThickness = 2,
                Color = Colors.DarkOrange
            };

            // Null results give an empty series.
            if (результаты == null) return нижнийАрмРяд;
            var геом = расчетныеПараметры.RectangularSectionGeometry;

            // The bar is drawn only when the AsLeft of the selected state is positive.
            if ((результаты.Design.Uls.AsLeft.Value > 0 && _selectedGraph == EnumSlsUls.Uls) ||
                (результаты.Design.Sls.AsLeft.Value > 0 && _selectedGraph == EnumSlsUls.Sls))
            {
                IDesign применяемПодход = _selectedGraph == EnumSlsUls.Sls ? результаты.Design.Sls : результаты.Design.Uls;
                double аского = применяемПодход.AsLeft.Value;
                double асикри = применяемПодход.AsRight.Value;


                // When AsRight is larger, the bar shrinks in proportion. For example, AsLeft 5 and
                // AsRight 10 give a factor of 0.5, so the bar is 0.4 × Width, while the top bar
                // keeps the full 0.8 × Width.
                double коэф = 1;
                if (аского > 0 && асикри > 0 && асикри > аского)
                    коэф = аского / асикри;

                var длямещ = параметрыРасчёта.SteelPositionModule1.Dbottom;

                AddRectangleBySize(ref нижнийАрмРяд, 0, -геом.Thickness.Meters / 2 + длямещ.Meters, геом.Width.Meters * 0.8 * коэф, геом.Thickness.Meters * 0.1);
            }
            return нижнийАрмРяд;
        }

        /// <summary>
        /// Draws the top bar from AsRight, centred Dtop below the top face and scaled the same way
        /// against AsLeft.
        /// </summary>
        private ISeries GetTopRectangleSeries(ISectionResults результаты, ICalculationParameters расчетныеПараметры, ISectionCalculationParameters параметрыРасчёта)
        {
            ISeries нижнийАрмРяд = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<OxyPlot.DataPoint>(),
                LineStyle = OxyPlot.LineStyle.Solid,
                StrokeThickness = 2,
                Color = Colors.DarkOrange
            };

            // The null-conditional makes each comparison false for null results, so an empty
            // series is returned.
            if ((результаты?.Design.Uls.AsRight.Value > 0 && _selectedGraph == EnumSlsUls.Uls) ||
                (результаты?.Design.Sls.AsRight.Value > 0 && _selectedGraph == EnumSlsUls.Sls))
            {
                IDesign применяемПодход = _selectedGraph == EnumSlsUls.Sls ? результаты.Design.Sls : результаты.Design.Uls;
                double аского = применяемПодход.AsLeft.Value;
                double асикри = применяемПодход.AsRight.Value;

                double коэф = 1;
                // The top bar shrinks only when AsLeft is larger, so the bigger area always draws
                // at 80% of the width.
                if (аского > 0 && асикри > 0 && аского > асикри)
                    коэф = асикри / аского;

                var длямещ = параметрыРасчёта.SteelPositionModule1.Dtop;
                var геом = расчетныеПараметры.RectangularSectionGeometry;

                AddRectangleBySize(ref нижнийАрмРяд, 0, геом.Thickness.Meters / 2 - длямещ.Meters, геом.Width.Meters * 0.8 * коэф, геом.Thickness.Meters * 0.1);
            }
            return нижнийАрмРяд;
        }

        /// <summary>
        /// Draws the section outline, Width by Thickness, centred on the origin.
        /// </summary>
        private ISeries GetSectionBoundSeries(ICalculationParameters calcParams)
        {
            var фигура = calcParams.RectangularSectionGeometry;
            ISeries line = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<OxyPlot.DataPoint>(),
                LineStyle = OxyPlot.LineStyle.Solid,
                StrokeThickness = 2,
                Color = Colors.DarkSlateGray
            };

            AddRectangleBySize(ref line, 0, 0, фигура.Width.Meters, фигура.Thickness.Meters);
            return line;
        }

        /// <summary>
        /// Converts a centre and size into the opposite corners used by AddRectangle.
        /// </summary>
        private void AddRectangleBySize(ref ISeries toSeries, double xCenter, double yCenter, double width, double height)
        {
            AddRectangle(ref toSeries, xCenter - width / 2, yCenter + height / 2, xCenter + width / 2, yCenter - height / 2);
        }

        private void AddRectangle(ref ISeries toSeries, double x1, double y1, double x2, double y2)
        {
            // Degenerate rectangles with zero width or height add no points.
            if (x1 == x2 || y1 == y2)
                return;

            // The outline is a closed polyline of five points, with the first corner repeated to
            // close it.
            toSeries.DataPointValues.Add(new OxyPlot.DataPoint(x1, y1));
            toSeries.DataPointValues.Add(new OxyPlot.DataPoint(x2, y1));
            toSeries.DataPointValues.Add(new OxyPlot.DataPoint(x2, y2));
            toSeries.DataPointValues.Add(new OxyPlot.DataPoint(x1, y2));
            toSeries.DataPointValues.Add(new OxyPlot.DataPoint(x1, y1));
        }
    }
}
