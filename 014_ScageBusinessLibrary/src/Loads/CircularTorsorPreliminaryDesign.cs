/*
 * Pairs one circular torsor with a pile name, an SLS/ULS choice and a situation for each limit
 * state, all set independently.
 */
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.Loads
{
    public class CircularTorsorPreliminaryDesign : ICircularTorsorPreliminaryDesign
    {
        public string PileName { get; set; } = "";

        public ICircularTorsor CircularTorsor { get; set; } = new CircularTorsor();

        public EnumSlsUls Combination { get; set; }

        public EnumUlsSituation UlsSituation { get; set; }

        public EnumSlsSituation SlsSituation { get; set; }

        /// <summary>
        /// The torsor is cloned, so editing the copy's loads leaves this instance untouched; the
        /// other members are strings or enums and copy by value.
        /// </summary>
        public ICircularTorsorPreliminaryDesign GetClone()
        {
            return new CircularTorsorPreliminaryDesign()
            {
                PileName = this.PileName,
                Combination = this.Combination,
                UlsSituation = this.UlsSituation,
                SlsSituation = this.SlsSituation,
                CircularTorsor = this.CircularTorsor.GetClone()
            };
        }
    }
}
