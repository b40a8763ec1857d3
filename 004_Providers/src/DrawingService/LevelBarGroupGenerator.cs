/*
 * Draws a bar group at one fixed level. Upper and lower levels return the same value, so bar
 * picking and overlap detection only consider that single level.
 */
using ScageBusinessLibrary.RectangularCage;
using Providers.DrawingService;
using ScageBusinessLibrary.Shared;
using SydeNo.InteractiveDrawing.Utils;
using System.Windows.Media;
using UnitsNet;

namespace Providers.DrawingService
{
    /// <summary>
    /// Classe responsable du dessin d'un groupe de barres à un niveau donné.
    /// </summary>
    internal class LevelBarGroupGenerator : GroupGenerator
    {
        private readonly Length _level;

        internal LevelBarGroupGenerator(IBarGroupPosition position, IRectangularCage cage, Length level, EnumSide side, int bedNumber, IScalingParameters scale, int groupNumber) : base(position, cage, side, bedNumber, scale, groupNumber)
        {
            _level = level;
        }

        protected override SolidColorBrush GetPositionColor(IRectangularLongitudinalBar bar)
        {
            // Every bar gets the selection colour, so the layer it lands in depends only on how
            // that brush compares with LightGray and Gray.
            return ConstantsDrawing.SelectedColor;
        }

        protected override Length GetUpperLevel()
        {
            return _level;
        }

        protected override Length GetLowerLevel()
        {
            return _level;
        }
    }
}
