/*
 * Fits a drawing of XScale by YScale model units into a canvas of CanvasWidth by CanvasHeight
 * pixels. Scale is the pixels-per-unit factor, and Xmargin and Ymargin centre the scaled drawing
 * on each axis. A NaN extent means that axis does not constrain the fit.
 */
using System;

namespace SydeNo.InteractiveDrawing.Utils
{
    public class ScalingParameters : IScalingParameters
    {
        /// <summary>
        /// Margins used for an axis whose extent is NaN.
        /// </summary>
        private const double defaultXMargin = 5;
        private const double defaultYMargin = 5;

        public double ComplementaryXMargin { get; set; }
        public double Xmargin
        {
            get
            {
                if (Double.IsNaN(XScale))
                {
                    return defaultXMargin + ComplementaryXMargin;
                }

                // Example: a canvas 800 wide with XScale 100 and Scale 8 leaves (800 - 800) / 2 =
                // 0, plus ComplementaryXMargin.
                return (CanvasWidth - (XScale * Scale)) / 2 + ComplementaryXMargin;
            }
        }
        public double ComplementaryYMargin { get; set; }
        public double Ymargin {
            get
            {
                if (Double.IsNaN(YScale))
                {
                    return defaultYMargin + ComplementaryYMargin;
                }
                // With canvas height 600, YScale 50 and Scale 8, the margin is (600 - 400) / 2 =
                // 100.
                return (CanvasHeight - (YScale * Scale)) / 2 + ComplementaryYMargin;
            }
        }
        public double XScale { get; set; }
        public double YScale { get; set; }
        public double Scale
        {
            get
            {
                if (!Double.IsNaN(XScale) && !Double.IsNaN(YScale))
                {
                    // The tighter axis wins: 800 / 100 = 8 and 600 / 50 = 12 give 8, minus
                    // ScalingMargin.
                    return Math.Min(CanvasWidth / XScale, CanvasHeight / YScale) - ScalingMargin;
                }

                if (Double.IsNaN(XScale))
                {
                    return CanvasHeight / YScale - ScalingMargin;
                }

                if (Double.IsNaN(YScale))
                {
                    return CanvasWidth / XScale - ScalingMargin;
                }

                throw new System.InvalidOperationException("Impossible to scale the drawing");
            }
        }
        public double CanvasWidth { get; set; }
        public double CanvasHeight { get; set; }
        public double ScalingMargin { get; set; }
    }
}
