using System;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    /// <summary>
    /// a concreting column is a square column with a diameter that is part of the concreting constraint for a rectangular cage or a polygonal cage.
    /// </summary>
    [Serializable]
    public class ConcretingColumn : IConcretingColumn
    {
        #region Private Fields
        [NonSerialized()]
        private readonly ICage _parentCage;
        #endregion
        #region Public Properties

        public Length XPosition { get; set; }
        public Length YPosition
        {
            // Derived, not stored: half the thickness of a rectangular parent cage, for example
            // 0.6 m gives 0.3 m, and 0 for any other parent. The setter discards the value.
            get { return (_parentCage is RectangularCage.IRectangularCage) ? ((RectangularCage.IRectangularCage)_parentCage).CageProperties.Thickness / 2 : Length.FromMeters(0d); }
            set { }
        }
        public Length Diameter { get; set; }
        public ICage ParentCage => this._parentCage;
        #endregion
        #region Public Methods
        public ConcretingColumn(ICage parentCage)
        {
            this._parentCage = parentCage;
            this.XPosition = Length.Zero;
            this.Diameter = Length.Zero;
        }

        /// <summary>
        /// YPosition is not copied because it is recomputed from the new parent.
        /// </summary>
        public IConcretingColumn GetCopy(ICage parent) => new ConcretingColumn(parent)
        {
            XPosition = this.XPosition,
            Diameter = this.Diameter,
        };

        #endregion
    }
}
