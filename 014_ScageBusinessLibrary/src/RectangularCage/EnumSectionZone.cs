/*
 * Values for SelectedSectionZoneDisplayed: current element, bar, transversal zone or personalized
 * level.
 */
namespace ScageBusinessLibrary.RectangularCage
{
    public enum EnumSectionZone
    {
        CurrentElement,
        CurrentLongitudinalBar,
        CurrentTransversalZone,
        PersonnalizedLevel,
    }
}
