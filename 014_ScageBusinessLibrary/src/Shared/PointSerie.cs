/*
 * A mutable pair of doubles, X and Y, set together by the constructor and changeable afterwards.
 */
namespace ScageBusinessLibrary.Shared
{
    public class PointSerie
    {
        #region Public Properties
        public double X { get; set; }
        public double Y { get; set; }
        #endregion

        #region Public Methods
        public PointSerie(double x, double y)
        {
            this.X = x;
            this.Y = y;
        }
        #endregion
    }
}
