/*
 * Base for steel pieces with a bar type. Mass is the needed bar length from the derived class
 * times the bar type's linear mass, or zero without a bar type. Changing the bar type asks the
 * parent cage, when there is one, to recompute bar positions.
 */
using System;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    [Serializable]
    public abstract class SteelBarObject : ISteelBarObject
    {
        #region Private Fields
        [NonSerialized()]
        protected readonly ICage _parentCage;
        private IBarType _barType;
        #endregion

        #region Constructors
        protected SteelBarObject(ICage parentCage, IBarType barType)
        {
            _parentCage = parentCage;
            // Goes through the setter, so with a non-null parent ComputeBarPositions runs during
            // construction, before any derived constructor body.
            this.BarType = barType;
        }
        #endregion

        #region Methods

        public Mass GetMass()
        {
            if (this.BarType == null)
            {
                return Mass.Zero;
            }

            // Meters times kilograms per meter; for example, 12 m at 0.888 kg/m gives 10.656 kg.
            return Mass.FromKilograms(this.GetTotalNeededBarLength().Meters * this.BarType.LinearMass.Kilograms);
        }

        public abstract Length GetTotalNeededBarLength();

        #endregion

        #region ISteelBarObject Members
        public IBarType BarType
        {
            get
            {
                return _barType;
            }
            set
            {
                this._barType = value;
                this.ParentCage?.ComputeBarPositions();
            }
        }

        public ICage ParentCage => _parentCage;
        #endregion
    }
}
