/*
 * Holds the ULS and SLS torsors acting at one level and serves as a diagram entry placed by that
 * level in meters. Three constructors cover a fresh section with empty torsors, a deep copy of
 * another section, and dependency injection that stores the given torsors as they are.
 */
using System;
using DalveNo.DiagramManager;
using Unity;
using UnitsNet;

namespace ScageBusinessLibrary.Loads
{
    [Serializable]
    public class LoadsSection : ILoadsSection, IDiagramEntry
    {
        public LoadsSection()
        {
            this.Uls = new Torsor();
            this.Sls = new Torsor();
        }

        /// <summary>
        /// Both torsors are cloned, so changes to either section's loads do not reach the other.
        /// </summary>
        public LoadsSection(ILoadsSection loadsSection)
        {
            this.Level = loadsSection.Level;
            this.Uls = loadsSection.Uls.GetClone();
            this.Sls = loadsSection.Sls.GetClone();
        }
        /// <summary>
        /// Unity builds the object through this constructor. Level starts at zero (UnitsNet 5 takes no NaN), and the given
        /// torsors are stored without cloning.
        /// </summary>
        [InjectionConstructor]
        public LoadsSection(ITorsor uls, ITorsor sls)
        {
            this.Level = Length.Zero;
            this.Uls = uls;
            this.Sls = sls;
        }
        public Length Level { get; set; }
        public ITorsor Uls { get; set; }

        public ITorsor Sls { get; set; }

        public double GetZ()
        {
            return this.Level.Meters;
        }

        /// <summary>
        /// Same deep copy as Copy, made through the copying constructor.
        /// </summary>
        public virtual IDiagramEntry CopyFrom()
        {
            return new LoadsSection(this);
        }

        public ILoadsSection Copy()
        {
            return new LoadsSection
            {
                Level = this.Level,
                Uls = this.Uls.GetClone(),
                Sls = this.Sls.GetClone()
            };
        }
    }
}
