/*
 * Base for services that produce drawing objects for a model. SetModel stores the model, the
 * context, the scaling parameters and the enum-system source, which subclasses read in
 * GetDrawingObjects. SetCanvasSize takes effect only after SetModel, because it writes into the
 * stored scaling parameters.
 */
using System.Collections.Generic;
using SydeNo.ModelUtils;

namespace SydeNo.InteractiveDrawing.Utils
{
    public abstract class DrawingService<T, TContext> : IDrawingService<T, TContext>
    {
        protected IScalingParameters _scale;
        protected T _model;
        protected TContext _context;
        protected IHasEnumSystem _hasEnumSystem;

        protected ScaleDrawingObject _scaleDrawingObject;
        public ScaleDrawingObject ScaleDrawingObject
        {
            get { return _scaleDrawingObject; }
            // Assigning a non-null object copies its item's X margin into the scaling parameters,
            // so SetModel must come first. Assigning null keeps the previous margin.
            set
            {
                _scaleDrawingObject = value;

                if(_scaleDrawingObject == null)
                {
                    return;
                }
                _scale.ComplementaryXMargin = _scaleDrawingObject.Item.GetXMargin();
            }
        }

        protected DrawingService()
        {
        }
        

        public void SetCanvasSize(double width, double height)
        {
            if (_scale != null)
            {
                _scale.CanvasHeight = height;
                _scale.CanvasWidth = width;
            }
        }

        public void SetModel(T model, TContext context, IScalingParameters scale, IHasEnumSystem hasEnumSystem)
        {
            _scale = scale;
            _model = model;
            _context = context;
            _hasEnumSystem = hasEnumSystem;
        }

        public abstract IEnumerable<IDrawingObject> GetDrawingObjects();
    }
}
