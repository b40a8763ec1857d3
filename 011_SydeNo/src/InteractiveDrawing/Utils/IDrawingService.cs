/*
 * Contract producing drawing objects for a sized canvas; the generic form adds SetModel, taking a
 * model, a context, scaling parameters and a unit-system holder.
 */
using System.Collections.Generic;

namespace SydeNo.InteractiveDrawing.Utils;

public interface IDrawingService
{
    ScaleDrawingObject ScaleDrawingObject { get; set; }

    IEnumerable<IDrawingObject> GetDrawingObjects();

    void SetCanvasSize(double width, double height);
}

public interface IDrawingService<in T, in TContext> : IDrawingService
{
    void SetModel(T model, TContext context, IScalingParameters zoom, SydeNo.ModelUtils.IHasEnumSystem hasEnumSystem);
}
