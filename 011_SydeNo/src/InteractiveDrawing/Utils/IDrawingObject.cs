/*
 * Contract for a drawable item made of reactive path shapes and positioned text blocks at an X, Y
 * point; the generic form also exposes its item.
 */
using System.Collections.Generic;
using SydeNo.InteractiveDrawing.Control;
using SydeNo.InteractiveDrawing.ViewModel;

namespace SydeNo.InteractiveDrawing.Utils;

public interface IDrawingObject
{
    List<ReactivePath> Shapes { get; }
    List<PositionableTextBlock> Texts { get; }
    double X { get; }
    double Y { get; }
}

public interface IDrawingObject<T> : IDrawingObject
{
    T Item { get; }
}
