/*
 * Computes display bounds for an axis from a data range. ActualMin equals Min, ActualMax rounds
 * Max up to a rounder value, and ThickStep picks a tick spacing from the size of the range, all
 * fixed in the constructor. GetXMargin turns the digit counts of the bounds into a margin.
 */
using System;

namespace SydeNo.InteractiveDrawing.Utils
{
    public class Scale : IScale
    {
        public Scale(string name, double min, double max)
        {
            Name = name;
            Min = min;
            Max = max;
            ActualMin = Min;
            ActualMax = GetNewMax();
            ThickStep = GetThicks();
        }
        public string Name { get; }
        public double Min { get; }
        public double Max { get; }
        public double ThickStep { get; }
        public double ActualMin { get; }
        public double ActualMax { get; }

        public double GetXMargin()
        {
            // Takes the integer log of each bound, times 10: ActualMax 240 and ActualMin 5 give
            // max(2, 0) * 10 = 20. When Max is 0, both counts are forced to 1, giving 10.
            var maxDig = (int) Math.Log10(ActualMax);

            if (Max == 0)
            {
                maxDig = 1;
            }

            var minDig = (int)Math.Log10(ActualMin);
            if (Max == 0)
            {
                minDig = 1;
            }

            return Math.Max(maxDig, minDig) * 10;
        }

        private double GetNewMax()
        {
            if (Max == 0)
            {
                return 0;
            }
            // Example: Max 237 gives mantissaLength 2, mantissa 23, un 2 and dec 3, so the result
            // is 200 + 4 * 10 = 240; Max 280 has dec 8 and becomes 300. Values whose integer log
            // is 0, such as 5, become Max + 1.
            var mantissaLength = (int)Math.Log10(Max);

            if (mantissaLength == 0)
            {
                return Max + 1;
            }

            var mantissa = (int) (Max/Math.Pow(10, mantissaLength-1));
            var un = mantissa / 10;
            var dec = mantissa % 10;

            if (dec <= 5)
            {
                return un * Math.Pow(10, mantissaLength) + (dec + 1) * Math.Pow(10, mantissaLength - 1);
            }
            else
            {
                return (un + 1) * Math.Pow(10, mantissaLength);
            }
        }

        private double GetThicks()
        {
            // Example: a range of 237 gives mantissaLength 2 and leading digit 2, so the step is 2
            // * 10 = 20; a range of 500 gives 5 * 10 = 50; ranges from 1 up to under 10 use a step
            // of 1.
            var mantissaLength = (int)Math.Log10((Max - Min));

            if (mantissaLength == 0 ) return 1;

            var mantissa = (int)((Max - Min) / Math.Pow(10, mantissaLength));

            if (mantissa < 4)
            {
                return 2 * Math.Pow(10, mantissaLength - 1);
            }

            return  5*Math.Pow(10, mantissaLength - 1);
        }

    }
}
