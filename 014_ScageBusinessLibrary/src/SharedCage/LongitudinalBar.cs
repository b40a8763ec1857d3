using System;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    public abstract class LongitudinalBar : ILongitudinalBar
    {
        #region Protected Fields
        [NonSerialized()]
        protected readonly ICageElement _parentCageElement;
        #endregion

        #region Public Properties
        public Length Ztop { get; set; } = Length.Zero;

        public Length Zbottom { get; set; } = Length.Zero;

        #endregion

        #region Constructors

        /// <summary>
        /// ParentCageElement is null when instanciate but Add to CageElement when used.
        /// </summary>
        public LongitudinalBar(ICageElement parentCageElement)
        {
            _parentCageElement = parentCageElement;
        }
        #endregion

        #region ILongitudinalBar members

        /// <summary>
        /// ParentCageElement is null when instanciate but Add to CageElement when used.
        /// </summary>
        public ICageElement ParentCageElement => _parentCageElement;

        /// <summary>
        /// ParentCage is null when instanciate but Add to CageElement when used.
        /// </summary>
        public ICage ParentCage => _parentCageElement?.ParentCage;

        /// <summary>
        /// Bars with Zbottom above Ztop get zero height, for example Ztop 2 m and Zbottom 5 m. NaN
        /// levels also fail the comparison and give zero.
        /// </summary>
        public Length GetHeight()
        {
            if ((Ztop - Zbottom) > Length.Zero)
                return Ztop - Zbottom;
            return Length.Zero;
        }

        #endregion

        #region Abstract Methods
        /// <summary>
        /// Implemented by the subclasses.
        /// </summary>
        public abstract Mass GetMass();

        public abstract Length GetTotalNeededBarLength();

        #endregion
    }
}
