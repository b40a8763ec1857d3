/*
 * Stores a level and three steel sections, and can copy them into a new set.
 */
using ScageBusinessLibrary;

namespace ScageBusinessLibrary.Results
{
    public class SteelSectionPracticalSet : ISteelSectionPracticalSet
    {

        public UnitsNet.Length Level { get; set; }
        public ISteelSection AsLeft { get; set; }
        public ISteelSection AsRight { get; set; }
        public ISteelSection AsTrans { get; set; }

        /// <summary>
        /// The sections are shared by reference, not cloned, so changing a section through the copy
        /// also changes it in the original.
        /// </summary>
        public ISteelSectionPracticalSet Copy()
        {
            return new SteelSectionPracticalSet()
            {
                Level = Level,
                AsLeft = AsLeft,
                AsRight = AsRight,
                AsTrans = AsTrans
            };
        }

    }
}
