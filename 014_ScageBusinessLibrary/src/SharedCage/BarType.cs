/*
 * Immutable description of a rebar type: its name, diameters, section, linear mass and the
 * smallest mandrel it can be bent around. GetCopy builds a new instance with the same values, and
 * IsFoldingCompatible decides whether a folding's mandrel is large enough for this bar.
 */
using System;
using UnitsNet;

namespace ScageBusinessLibrary.SharedCage
{
    [Serializable]
    public class BarType : IBarType
    {
        #region Public Properties
        public string Name { get; }

        public string Type { get; }

        /// <summary>
        /// Diameter of the nominal section
        /// </summary>
        public Length NominalDiameter { get; }


        public Length OverallDiameter { get; }

        public Length MinimalMandrel { get; } 

        public Area NominalSection { get; }

        public Mass LinearMass { get; }
        #endregion

        #region Public Methods
        public BarType(string name, string type, Length nominalDiameter, Length overallDiameter, Length mandrel, Area nominalSection, Mass linearMass)
        {
            this.Name = name;
            this.Type = type;
            this.NominalDiameter = nominalDiameter;
            this.OverallDiameter = overallDiameter;
            this.MinimalMandrel = mandrel;
            this.NominalSection = nominalSection;
            this.LinearMass = linearMass;
        }

        public IBarType GetCopy() => new BarType(this.Name, this.Type, this.NominalDiameter, this.OverallDiameter, this.MinimalMandrel, this.NominalSection, this.LinearMass);

        /// <summary>
        /// A null folding is never compatible. Otherwise equality passes, so a 40 mm mandrel
        /// against a 40 mm minimum is accepted.
        /// </summary>
        public bool IsFoldingCompatible(IFolding folding)
        {
            if (folding == null)
            {
                return false;
            }

            return folding.Mandrel >= this.MinimalMandrel;

        }
        #endregion
    }
}
