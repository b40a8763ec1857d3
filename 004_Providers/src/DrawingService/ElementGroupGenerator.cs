/*
 * Specialises the shared group generator for a cage element view. It takes bar colours and the
 * vertical bounds from the current element, so bars are coloured by where they sit relative to
 * that element.
 */
using ScageBusinessLibrary.Shared;
using System.Windows.Media;
using ScageBusinessLibrary.SharedCage;
using ScageBusinessLibrary.RectangularCage;
using SydeNo.InteractiveDrawing.Utils;
using UnitsNet;

namespace Providers.DrawingService;

internal class ElementGroupGenerator : GroupGenerator
{
    private readonly IRectangularCageElement _currentElement;

    internal ElementGroupGenerator(IBarGroupPosition position, IRectangularCage cage,
       IRectangularCageElement currentElement, EnumSide side, int bedNumber,
        IScalingParameters scale, int groupNumber)
        : base(position, cage, side, bedNumber, scale, groupNumber)
    {
        _currentElement = currentElement;
    }

    /// <summary>
    /// Bars of the current element take the selected colour. Bars of an element whose top is higher
    /// are Gray. All others, at the same top or lower, stay LightGray.
    /// </summary>
    protected override SolidColorBrush GetPositionColor(IRectangularLongitudinalBar bar)
    {
        SolidColorBrush res = Brushes.LightGray;

        if (_currentElement.GetLongitudinalBarItems().Contains(bar))
        {
            res = ConstantsDrawing.SelectedColor;
        }
        else if (bar.ParentCageElement.Ztop > _currentElement.Ztop)
        {
            res = Brushes.Gray;
        }

        return res;
    }

    /// <summary>
    /// The upper and lower bounds are taken straight from the current element.
    /// </summary>
    protected override Length GetUpperLevel()
    {
        return _currentElement.GetUpperLevel();
    }

    protected override Length GetLowerLevel()
    {
        return _currentElement.GetLowerLevel();
    }
}
