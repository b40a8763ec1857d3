/*
 * Groups the available longitudinal reinforcement with the list of circular transversal zones it
 * is offered alongside.
 */
namespace ScageBusinessLibrary.CircularCage;

public interface IAvailableCircularReinforcement
{
    IAvailableCircularLongitudinalReinforcement AvailableCircularLongitudinalReinforcement { get; set; }
    List<ICircularTransversalZone> CircularTransversalZone { get; set; }
}
