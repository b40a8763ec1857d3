/*
 * Builds the chart series that draw a T-shaped concrete section beside a result chart. The series
 * are an invisible series that sets the plot extents, a translucent fill of the compressed
 * concrete zone with a dashed boundary line, the section outline, and small bars standing for top
 * and bottom steel. All geometry is in meters, with the origin at mid-height on the vertical
 * symmetry axis, so the faces lie at ±H/2 and widths are split as ±B/2. GetAsideDrawSeries stores
 * the chosen ULS or SLS state in a field before calling the helpers, which read that field to pick
 * design results and moments. The public axis method also widens the X range of ChartModel, so
 * that property must be set first.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Unity.Resolution;
using Unity;
using UnitsNet;
using UnitsNet.Units;
using ViewModels.ViewModel.Charts;
using System.Windows.Media;
using SydeNo.GraphWithTable.ViewModel;
using OxyPlot;

namespace ViewModels.ViewModel.Calculator
{
    public class SectionTAsideDrawRenderer : ISectionTAsideDrawRenderer, IAsideDrawRenderer
    {
        /// <summary>
        /// Set on each GetAsideDrawSeries call and read by the solicited, top and bottom series
        /// builders. Calling one of those builders on its own reuses whichever state was stored
        /// last.
        /// </summary>
        private EnumSlsUls _selectedGraph;
        /// <summary>
        /// Dereferenced by TransparentOthonormalizedYSeries when zeroX is false; there, only
        /// GraphXMinValue and GraphXMaxValue are changed, and only outward.
        /// </summary>
        public IGraphWithTableViewModel ChartModel { get; set; }

        public ISeriesCollection GetAsideDrawSeries(ISectionResults results, 
            ICalculationParameters calcParameters, 
            ISectionCalculationParameters designParameters,
            EnumSlsUls selectedGraph)
        {
            var series = new SeriesCollection();
            // Must come before the helper calls below, since they branch on this field rather than
            // on a parameter.
            _selectedGraph = selectedGraph;
            // Added first, with zeroX false, so the framed X range of the section also extends
            // ChartModel's limits.
            series.Add(TransparentOthonormalizedYSeries(false, calcParameters));

            // Rectângulo de área resistida
            foreach (var s in GetSolicitedRectangleSeries(results, calcParameters, designParameters))
            {
                series.Add(s);
            }

            series.Add(GetSectionBoundSeries(calcParameters));

            // The top and bottom builders return null when the selected state has no steel on that
            // side. When results is null they return an empty series instead, which is still added
            // here with no points.
            var ts = GetTopRectangleSeries(results, calcParameters, designParameters);

            if (ts != null)
            {
                series.Add(ts);
            }

            var bs = GetBottomRectangleSeries(results, calcParameters, designParameters);

            if (bs != null)
            {
                series.Add(bs);
            }

            return series;
        }

        private IEnumerable<ISeries> GetSolicitedRectangleSeries(ISectionResults results, 
            ICalculationParameters calcParameters, 
            ISectionCalculationParameters designParameters)
        {
            ISeries seriesRect = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                LineStyle = OxyPlot.LineStyle.Solid,
                StrokeThickness = 4,
                Color = Color.FromArgb(20, 255, 140, 0),
                Filled = true,
                FillColor = Color.FromArgb(20, 255, 140, 0)
            };

            var geom = calcParameters.TSectionGeometry;
            // Ordinate of the top face; the section spans -H/2 to H/2.
            double ySec = geom.H.Meters / 2;
            double yMn;
            if (results == null)
            {
                // Null results yields an empty sequence, so no zone is filled; the geometry read
                // above still requires calcParameters.
                return new ObservableCollection<ISeries>(){ };;
            }
            else if (_selectedGraph == EnumSlsUls.Uls)
            {
                // The compressed depth yMn comes from the real compressed concrete height for ULS
                // and from X for SLS. A positive MPos selects the positive-flexure result, and a
                // zero or negative MPos selects the negative one.
                if (designParameters.LoadSection.Uls.MPos.Value <= 0)
                {
                    yMn = results.Design.Uls.NegativeFlexural.CompressedConcreteHeightReal.Meters;
                }
                else
                {
                    yMn = results.Design.Uls.PositiveFlexural.CompressedConcreteHeightReal.Meters;
                }
            }
            else
            {
                if (designParameters.LoadSection.Sls.MPos.Value <= 0)
                {
                    yMn = results.Design.Sls.NegativeFlexural.X.Meters;
                }
                else
                {
                    yMn = results.Design.Sls.PositiveFlexural.X.Meters;
                }
            }

            // Boundary ordinate measured down from the top face. With H = 0.6 m and yMn = 0.15 m,
            // this gives 0.3 − 0.15 = 0.15.
            double hResistido = ySec - yMn;
            bool flexaoPositiva = true;

            // A negative moment without a positive one mirrors the drawing: the compressed zone is
            // measured from the bottom face, hence the sign flips of the ordinate and of ySec. The
            // clamps keep the boundary inside the section when the depth exceeds H.
            if ((designParameters.LoadSection.Uls.MNeg.Value < 0 && designParameters.LoadSection.Uls.MPos.Value <= 0 && _selectedGraph == EnumSlsUls.Uls) ||
                (designParameters.LoadSection.Sls.MNeg.Value < 0 && designParameters.LoadSection.Sls.MPos.Value <= 0 && _selectedGraph == EnumSlsUls.Sls))
            {
                hResistido = -hResistido;
                // Example: yMn = 0.15 m on H = 0.6 m gives −0.15, which is 0.15 above the bottom
                // face at −0.3. The Min caps a depth larger than H at the top face.
                hResistido = Math.Min(hResistido, geom.H.Meters / 2);
                ySec = -ySec;
                flexaoPositiva = false;
            }
            else
            {
                // Keeps a depth larger than H from placing the boundary below the bottom face at
                // -H/2.
                hResistido = Math.Max(hResistido, -geom.H.Meters / 2);
            }

            // Ajuste para caso de íntegralmente tracionado
            if ((flexaoPositiva && hResistido > geom.H.Meters / 2 - geom.Ht.Meters) || (!flexaoPositiva && (geom.H.Meters / 2 - hResistido) > geom.Ht.Meters))
            {
                // In the positive case the boundary sits above the flange underside at H/2 − Ht,
                // so a Bt-wide rectangle from the top face suffices. In the negative case H/2 −
                // hResistido equals H − yMn, and exceeding Ht means the zone never reaches the
                // flange. Example with H 0.6 and Ht 0.1: yMn 0.05 gives 0.25 > 0.2, so this branch
                // is taken; yMn 0.2 gives 0.1 and falls through to the polygons below.
                if (flexaoPositiva)
                {
                    // AddRectangle skips zero height, so yMn = 0 leaves this fill empty while the
                    // dashed line is still returned.
                    AddRectangle(ref seriesRect,
                    -geom.Bt.Meters / 2,
                    ySec,
                    geom.Bt.Meters / 2,
                    hResistido);

                    var seriesDivLine = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                    {
                        DataPointValues = new ObservableCollection<DataPoint>(new[] 
                        { 
                            new DataPoint(-geom.Bt.Meters / 2, hResistido),
                            new DataPoint(geom.Bt.Meters / 2, hResistido),
                        }),
                        LineStyle = OxyPlot.LineStyle.Dash,
                        StrokeThickness = 2,
                        Color = Colors.Chocolate
                    };

                    return new ObservableCollection<ISeries>(){ seriesRect, seriesDivLine };
                }
                else
                {
                    // Bt/2 − (Bt − Bw)/2 reduces to Bw/2, so this rectangle spans the web width
                    // from the bottom face up to the boundary.
                    AddRectangle(ref seriesRect,
                    -geom.Bt.Meters / 2 + (geom.Bt.Meters - geom.Bw.Meters) / 2,
                    ySec,
                    geom.Bt.Meters / 2 - (geom.Bt.Meters - geom.Bw.Meters) / 2,
                    hResistido);

                    // The dashed boundary also spans only the web width, matching the rectangle's
                    // top edge.
                    var seriesDivLine = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                    {
                        DataPointValues = new ObservableCollection<DataPoint>(new[] 
                        { 
                            new DataPoint(geom.Bt.Meters / 2 - (geom.Bt.Meters - geom.Bw.Meters) / 2, hResistido),
                            new DataPoint(-geom.Bt.Meters / 2 + (geom.Bt.Meters - geom.Bw.Meters) / 2, hResistido),
                        }),
                        LineStyle = OxyPlot.LineStyle.Dash,
                        StrokeThickness = 2,
                        Color = Colors.Chocolate
                    };

                    return new ObservableCollection<ISeries>(){ seriesRect, seriesDivLine };
                }
            }

            if (flexaoPositiva)
            {
                // A closed nine-point outline, traced clockwise. It covers the full flange from
                // the top face down to ySec − Ht, then the web strip between ±Bw/2 down to
                // hResistido, and ends by repeating the first point.
                seriesRect.DataPointValues.Add(new DataPoint(-geom.Bt.Meters / 2, ySec));
                seriesRect.DataPointValues.Add(new DataPoint(geom.Bt.Meters / 2, ySec));
                seriesRect.DataPointValues.Add(new DataPoint(geom.Bt.Meters / 2, ySec - geom.Ht.Meters));
                seriesRect.DataPointValues.Add(new DataPoint(geom.Bt.Meters / 2 - (geom.Bt.Meters - geom.Bw.Meters) / 2, ySec - geom.Ht.Meters));
                seriesRect.DataPointValues.Add(new DataPoint(geom.Bt.Meters / 2 - (geom.Bt.Meters - geom.Bw.Meters) / 2, hResistido));
                seriesRect.DataPointValues.Add(new DataPoint(-geom.Bt.Meters / 2 + (geom.Bt.Meters - geom.Bw.Meters) / 2, hResistido));
                seriesRect.DataPointValues.Add(new DataPoint(-geom.Bt.Meters / 2 + (geom.Bt.Meters - geom.Bw.Meters) / 2, ySec - geom.Ht.Meters));
                seriesRect.DataPointValues.Add(new DataPoint(-geom.Bt.Meters / 2, ySec - geom.Ht.Meters));
                seriesRect.DataPointValues.Add(new DataPoint(-geom.Bt.Meters / 2, ySec));
                
                // The boundary lies in the web here, so the dashed line spans Bw rather than Bt.
                var seriesDivLine = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues = new ObservableCollection<DataPoint>(new[]
                    {
                        new DataPoint(geom.Bt.Meters / 2 - (geom.Bt.Meters - geom.Bw.Meters) / 2, hResistido),
                        new DataPoint(-geom.Bt.Meters / 2 + (geom.Bt.Meters - geom.Bw.Meters) / 2, hResistido),
                    }),
                    LineStyle = OxyPlot.LineStyle.Dash,
                    StrokeThickness = 2,
                    Color = Colors.Chocolate
                };

                return new ObservableCollection<ISeries>(){ seriesRect, seriesDivLine };
            }
            else
            {
                // Mirrored shape: the web runs from the bottom face up to the flange underside at
                // H/2 − Ht, then the full flange width runs up to hResistido, closing back at the
                // start.
                seriesRect.DataPointValues.Add(new DataPoint(-geom.Bw.Meters / 2, ySec));
                seriesRect.DataPointValues.Add(new DataPoint(geom.Bw.Meters / 2, ySec));
                seriesRect.DataPointValues.Add(new DataPoint(geom.Bw.Meters / 2, geom.H.Meters / 2 - geom.Ht.Meters));
                seriesRect.DataPointValues.Add(new DataPoint(geom.Bt.Meters / 2, geom.H.Meters / 2 - geom.Ht.Meters));
                seriesRect.DataPointValues.Add(new DataPoint(geom.Bt.Meters / 2, hResistido));
                seriesRect.DataPointValues.Add(new DataPoint(-geom.Bt.Meters / 2, hResistido));
                seriesRect.DataPointValues.Add(new DataPoint(-geom.Bt.Meters / 2, geom.H.Meters / 2 - geom.Ht.Meters));
                seriesRect.DataPointValues.Add(new DataPoint(-geom.Bw.Meters / 2, geom.H.Meters / 2 - geom.Ht.Meters));
                seriesRect.DataPointValues.Add(new DataPoint(-geom.Bw.Meters / 2, ySec));

                // The boundary lies inside the flange here, so the dashed line spans the full Bt
                // width.
                var seriesDivLine = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
                {
                    DataPointValues = new ObservableCollection<DataPoint>(new[]
                    {
                        new DataPoint(geom.Bt.Meters / 2, hResistido),
                        new DataPoint(-geom.Bt.Meters / 2, hResistido),
                    }),
                    LineStyle = OxyPlot.LineStyle.Dash,
                    StrokeThickness = 2,
                    Color = Colors.Chocolate
                };

                return new ObservableCollection<ISeries>(){ seriesRect, seriesDivLine };
            }
        }

        /// <summary>
        /// Gera o eixo cartesiano transparente com proporção 1:1 na visualização independente
        /// para garantir que a área de seção seja exibida de forma proporcional e 
        /// centralizada no centro da malha cartesiana não sendo afetada pela escala x 
        /// do próprio gráfico físico
        /// </summary>
        /// <param name="zeroX">
        /// Informa se o eixo X deve ser colocado com origem em 0. 
        /// Efetivo para cálculen normal
        /// </param>
        /// <param name="calcParams">
        /// Parâmetros de cálculo
        /// </param>
        /// <returns>Série do eixo</returns>
        public ISeries TransparentOthonormalizedYSeries(bool zeroX, ICalculationParameters calcParams)
        {
            // The transparent color means its two points only enlarge the plotted extents without
            // drawing anything visible.
            var series = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                LineStyle = OxyPlot.LineStyle.Solid,
                StrokeThickness = 1,
                Color = Colors.Transparent,
            };

            var geom = calcParams.TSectionGeometry;
            double topValue = geom.H.Meters / 2;
            double bottomValue = -geom.H.Meters / 2;
            // The frame width comes from the web width Bw, not the flange width Bt.
            double rightValue = geom.Bw.Meters / 2;
            double leftValue = -geom.Bw.Meters / 2;
            double sizeMargin = 0.2;
            double height = geom.H.Meters;
            double width = geom.Bw.Meters;

            // Adds a 20% margin on each side. With H = 0.6 m, the vertical frame becomes −0.42 to
            // 0.42.
            topValue += height * sizeMargin;
            bottomValue -= height * sizeMargin;
            rightValue += width * sizeMargin;
            leftValue -= width * sizeMargin;

            double meanX = (rightValue + leftValue) / 2;
            double meanY = (topValue + bottomValue) / 2;

            height = Math.Abs(topValue - bottomValue);
            width = Math.Abs(rightValue - leftValue);

            // Whichever dimension limits the fit decides the scale, and the other dimension is
            // stretched so width/height equals 412/257. Example with H 0.6 and Bw 0.2: the frame
            // is 0.28 by 0.84, ySize ≈ 306 is smaller, so width becomes 412/306 ≈ 1.35 while
            // height stays 0.84.
            var xSize = 412 / width;
            var ySize = 257 / height;
            var size = Math.Min(ySize, xSize);

            // Math.Min returns one of its arguments, so exact equality identifies the limiting
            // side. A tie takes this branch, and both branches then give the same result.
            if (size == ySize)
            {
                size = 257 / height;
                width = 412 / size;
            }
            else
            {
                size = 412 / width;
                height = 257 / size;
            }

            // The frame is recentered on the midpoint of the margined box. With zeroX, both X ends
            // collapse to 0, producing a vertical segment at x = 0 that only sets the Y range.
            leftValue = zeroX ? 0 : meanX - width / 2;
            rightValue = zeroX ? 0 : leftValue + width;
            bottomValue = meanY - height / 2;
            topValue = bottomValue + height;

            series.DataPointValues.Add(new DataPoint(leftValue, bottomValue));
            series.DataPointValues.Add(new DataPoint(rightValue, topValue));

            // Limits are only widened, never narrowed, so a larger range from earlier drawing
            // persists.
            if (!zeroX)
            {
                if (rightValue > ChartModel.GraphXMaxValue) ChartModel.GraphXMaxValue = rightValue;
                if (leftValue < ChartModel.GraphXMinValue) ChartModel.GraphXMinValue = leftValue;
            }

            return series;
        }

        private ISeries GetBottomRectangleSeries(ISectionResults results, ICalculationParameters calcParams, ISectionCalculationParameters designParameters)
        {
            // Shown only when the selected state's AsLeft is positive; it marks the bottom steel
            // as a small rectangle.
            ISeries seriesRect = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                LineStyle = OxyPlot.LineStyle.Solid,
                StrokeThickness = 2,
                Color = Colors.DarkOrange,
            };

            // Returns an empty but non-null series, so the caller adds it with no points.
            if (results == null) 
            {
                return seriesRect;
            }

            var geom = calcParams.TSectionGeometry;

            if (
                (results.Design.Uls.AsLeft.Value > 0 && _selectedGraph == EnumSlsUls.Uls) ||
                (results.Design.Sls.AsLeft.Value > 0 && _selectedGraph == EnumSlsUls.Sls))
            {
                IDesign area = _selectedGraph == EnumSlsUls.Sls ? results.Design.Sls : results.Design.Uls;
                var asLeft = area.AsLeft.Value;
                var asRight = area.AsRight.Value;

                // The ratio scales the marker width so the larger of AsLeft and AsRight draws at
                // 0.8·Bw and the smaller proportionally narrower. For example, AsLeft 2 and
                // AsRight 4 give 0.5, so the width is 0.4·Bw. When AsRight is not positive, the
                // ratio stays 1.
                var maxRatio = 1d;

                if (asLeft > 0 && asRight > 0)
                {
                    if (asRight > asLeft)
                    {
                        maxRatio = asLeft / asRight;
                    }
                }

                var als = designParameters.SteelPositionModule1.Dbottom;
                // The marker is centered on x = 0 at Dbottom above the bottom face, with a height
                // of 0.1·H.
                AddRectangleBySize(ref seriesRect,
                    0, 
                    -geom.H.Meters / 2 + als.Meters,
                    geom.Bw.Meters * 0.8 * maxRatio,
                    geom.H.Meters * 0.1);
            }
            else
            {
                // Null tells GetAsideDrawSeries to leave this marker out.
                return null;
            }

            return seriesRect;
        }

        private ISeries GetTopRectangleSeries(ISectionResults results, ICalculationParameters calcParams, ISectionCalculationParameters designParameters)
        {
            ISeries seriesRect = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                LineStyle = OxyPlot.LineStyle.Solid,
                StrokeThickness = 2,
                Color = Colors.DarkOrange,
            };

            if (results == null) 
            {
                return seriesRect;
            }

            // && binds tighter than ||, so each line tests one state. The top marker keys on
            // AsRight, mirroring the bottom builder's use of AsLeft.
            if (results != null && results.Design.Uls.AsRight.Value > 0 && _selectedGraph == EnumSlsUls.Uls ||
                results != null && results.Design.Sls.AsRight.Value > 0 && _selectedGraph == EnumSlsUls.Sls)
            {
                IDesign area = _selectedGraph == EnumSlsUls.Sls ? results.Design.Sls : results.Design.Uls;
                var asLeft = area.AsLeft.Value;
                var asRight = area.AsRight.Value;

                var maxRatio = 1d;

                if (asLeft > 0 && asRight > 0)
                {
                    // Mirror of the bottom ratio: here AsLeft is the larger area that draws at
                    // full 0.8·Bw, and AsRight shrinks in proportion.
                    if (asLeft > asRight)
                    {
                        maxRatio = asRight / asLeft;
                    }
                }

                var als = designParameters.SteelPositionModule1.Dtop;
                var geom = calcParams.TSectionGeometry;
                // Centered at Dtop below the top face, with the same 0.1·H height as the bottom
                // marker.
                AddRectangleBySize(ref seriesRect,
                    0, 
                    geom.H.Meters / 2 - als.Meters,
                    geom.Bw.Meters * 0.8 * maxRatio,
                    geom.H.Meters * 0.1);
            }
            else
            {
                return null;
            }

            return seriesRect;
        }

        private ISeries GetSectionBoundSeries(ICalculationParameters calcParams)
        {
            ISeries seriesRect = new LineSeries(ChartHelper.FormatNumber, ChartHelper.FormatNumber)
            {
                DataPointValues = new ObservableCollection<DataPoint>(),
                LineStyle = OxyPlot.LineStyle.Solid,
                StrokeThickness = 2,
                Color = Colors.DarkSlateGray,
            };

            var geom = calcParams.TSectionGeometry;
            // An outline only; this series has no fill.
            AddTSection(ref seriesRect, geom);
            return seriesRect;
        }

        private void AddRectangleBySize(ref ISeries toSeries, double xCenter, double yCenter, double width, double height)
        {
            // Converts a center and size to top-left and bottom-right corners. For example, center
            // (0, −0.25) with size 0.16 by 0.06 gives x from −0.08 to 0.08 and y from −0.22 to
            // −0.28.
            AddRectangle(ref toSeries, xCenter - width / 2, yCenter + height / 2, xCenter + width / 2, yCenter - height / 2);
        }

        private void AddRectangle(ref ISeries toSeries, double x1, double y1, double x2, double y2)
        {
            // A degenerate rectangle adds no points, so no zero-size closed path is drawn.
            if (x1 == x2 || y1 == y2)
            {
                return;
            }

            // Five points, the last repeating the first so the outline closes.
            toSeries.DataPointValues.Add(new DataPoint(x1, y1));
            toSeries.DataPointValues.Add(new DataPoint(x2, y1));
            toSeries.DataPointValues.Add(new DataPoint(x2, y2));
            toSeries.DataPointValues.Add(new DataPoint(x1, y2));
            toSeries.DataPointValues.Add(new DataPoint(x1, y1));
        }

        private void AddTSection(ref ISeries toSeries, ITSectionGeometry geom)
        {
            // A clockwise closed outline starting at the flange's top-left corner. The flange is
            // Bt wide and Ht deep at the top, and the web is Bw wide down to −H/2; the ninth point
            // repeats the first.
            toSeries.DataPointValues.Add(new DataPoint(-geom.Bt.Meters / 2, geom.H.Meters / 2));
            toSeries.DataPointValues.Add(new DataPoint(geom.Bt.Meters / 2, geom.H.Meters / 2));
            toSeries.DataPointValues.Add(new DataPoint(geom.Bt.Meters / 2, geom.H.Meters / 2 - geom.Ht.Meters));
            toSeries.DataPointValues.Add(new DataPoint(geom.Bw.Meters / 2, geom.H.Meters / 2 - geom.Ht.Meters));
            toSeries.DataPointValues.Add(new DataPoint(geom.Bw.Meters / 2, -geom.H.Meters / 2));
            toSeries.DataPointValues.Add(new DataPoint(-geom.Bw.Meters / 2, -geom.H.Meters / 2));
            toSeries.DataPointValues.Add(new DataPoint(-geom.Bw.Meters / 2, geom.H.Meters / 2 - geom.Ht.Meters));
            toSeries.DataPointValues.Add(new DataPoint(-geom.Bt.Meters / 2, geom.H.Meters / 2 - geom.Ht.Meters));
            toSeries.DataPointValues.Add(new DataPoint(-geom.Bt.Meters / 2, geom.H.Meters / 2));
        }
    }
}
