/*
 * Draws a bar group around one chosen longitudinal bar. That bar's bottom and top levels are the
 * range used for picking bars and detecting overlaps.
 */
using ScageBusinessLibrary.RectangularCage;
using Providers.DrawingService;
using ScageBusinessLibrary.Shared;
using SydeNo.InteractiveDrawing.Utils;
using System.Windows.Media;

namespace Providers.DrawingService
{
    /// <summary>
    /// Classe responsable du dessin du groupe de barres <para/>
    /// </summary>
    internal class RectangularLongitudinalBarGroupGenerator : GroupGenerator
    {
        private readonly IRectangularLongitudinalBar _bar;

        internal RectangularLongitudinalBarGroupGenerator(IBarGroupPosition position, IRectangularCage cage, IRectangularLongitudinalBar bar, EnumSide side, int bedNumber, IScalingParameters scale, int groupNumber) : base(position, cage, side, bedNumber, scale, groupNumber)
        {
            _bar = bar;
        }

        protected override SolidColorBrush GetPositionColor(ScageBusinessLibrary.RectangularCage.IRectangularLongitudinalBar bar)
        {
            // Only the chosen bar itself, compared by reference, gets the selection colour. The
            // others are LightGray, so they fall in the first layer and come before it in the
            // list.
            return bar == _bar ? ConstantsDrawing.SelectedColor : Brushes.LightGray;
        }

        protected override UnitsNet.Length GetUpperLevel()
        {
            return _bar.Ztop;
        }

        protected override UnitsNet.Length GetLowerLevel()
        {
            return _bar.Zbottom;
        }
    }
}
