using UnitsNet;

namespace KernelReinforcedConcrete.SectionT.TSectionUlsFlexural.FlexuralCalculation
{
    /// <summary>
    /// this structure hold the efforts computed for a given value of x1 (compressed concrete height from top)
    /// </summary>
    public class TSectionUlsFlexuralStatusResults : ITSectionUlsFlexuralStatusResults
    {
        #region Properties

        #region calculation context results

        /// <summary>
        /// this attribute is the total hauteur of compressed concrete
        /// </summary>
        public Length X { get; set; }

        /// <summary>
        /// this attribute is the hauteur of top of the T compressed concrete between 0.0 and X
        /// X1 &lt; X2
        /// </summary>
        public Length X1 { get; set; }

        /// <summary>
        /// this attribute is the hauteur of bottom of the T compressed concrete between 0.0 and X
        /// </summary>
        public Length X2 { get; set; }

        #endregion


        #region torseur results

        /// <summary>
        /// this attribute is the standard concrete effort
        /// </summary>
        public Force Nc1 { get; set; }
        /// <summary>
        /// this attribute is the standard concrete moment
        /// </summary>
        public Torque Mc1 { get; set; }
        /// <summary>
        /// this attribute is the compressed concrete effort previously computed
        /// </summary>
        public Force Nc2 { get; set; }
        /// <summary>
        /// this attribute is the compressed concrete moment previously computed
        /// </summary>
        public Torque Mc2 { get; set; }

        /// <summary>
        /// this attribute is the total concrete effort
        /// </summary>
        public Force Nc { get; set; }
        /// <summary>
        /// this attribute is the total concrete moment
        /// </summary>
        public Torque Mc { get; set; }
        #endregion

        #endregion
    }
}
