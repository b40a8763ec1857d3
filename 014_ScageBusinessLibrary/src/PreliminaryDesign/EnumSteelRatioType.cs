/*
 * Two ways a steel ratio type can be set: NFP94262 or Personalized.
 */
namespace ScageBusinessLibrary.PreliminaryDesign
{
    public enum EnumSteelRatioType
    {
        NFP94262,

        Personalized,
    }
}
