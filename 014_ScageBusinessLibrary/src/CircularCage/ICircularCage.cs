/*
 * Specializes the generic cage to circular elements, transversal zones and longitudinal bars. It
 * adds cage properties, a read-only circular wall geometry, copying from another circular cage,
 * and a list of personalized levels with a nullable selection.
 */
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.SharedCage;

namespace ScageBusinessLibrary.CircularCage;

public interface ICircularCage: ICage<ICircularCageElement, ICircularTransversalZone, ICircularLongitudinalBar>
{
    ICircularCageProperties CageProperties { get; set; }
    Length? SelectedPersonnalizedLevel { get; set; }        
    List<string> PersonnalizedLevelNames { get; }
    
    /// <summary>
    /// Personalized levels can be added with or without a name, removed by value or by index, and
    /// moved or renamed by index.
    /// </summary>
    void AddPersonnalizedLevel(Length level);
    void AddPersonnalizedLevel(Length level, string name);
    void RemovePersonnalizedLevel(Length level);
    void RemovePersonnalizedLevelAt(int index);
    void UpdatePersonnalizedLevelAt(int index,Length newLevel);
    void RenamePersonnalizedLevelAt(int index, string name);
    ICircularSectionGeometry WallGeom { get; }
    void CopyFrom(ICircularCage cage);
}
