/*
 * Circular longitudinal bar that holds positioned bar items, links to its parent cage and cage
 * element, and keeps a creation wizard. CreateBarsUsingWizard takes the circular section geometry
 * to build bars from the wizard settings.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.CircularCage;

public interface ICircularLongitudinalBar : ILongitudinalBar, ICageElementChild
{
    List<IPositionedBarType> BarItems { get; }
    ICircularLongitudinalBarWizard CreationWizard { get; set; }
    ICircularCage ParentCircularCage { get; }
    ICircularCageElement ParentCircularCageElement { get; }
    
    ICircularLongitudinalBar GetCopy(ICircularCageElement parent);
    void CreateBarsUsingWizard(ICircularSectionGeometry sectionGeometry);
}
