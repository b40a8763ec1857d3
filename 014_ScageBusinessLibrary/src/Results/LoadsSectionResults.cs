/*
 * Pairs one loads section with its results, steel sections, steel positions and equivalent
 * diameters, forming one diagram entry. It has three constructors: an empty one for the container,
 * a copy constructor, and one that wraps an existing loads section. GetZ gives the loads level in
 * meters as the entry's Z value.
 */
using System;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Results.Design;
using ScageBusinessLibrary.Results.Design.Sls.Flexural.Interfaces;
using ScageBusinessLibrary.Results.Design.Uls;
using ScageBusinessLibrary.Wall;
using DalveNo.DiagramManager;
using Unity;

namespace ScageBusinessLibrary.Results;

[Serializable]
public class LoadsSectionResults : LoadsSectionResultsModule1, ILoadsSectionResults
{
    public const double ResultDisplayMargin = 0.20;

    /// <summary>
    /// Unity's container uses this constructor when it resolves the type. It fills the loads, the
    /// three steel sets, the positions and the diameters with new objects, and Results stays null.
    /// </summary>
    [InjectionConstructor]
    public LoadsSectionResults()
    {
        Loads = new LoadsSection();

        PracticalSteelSections = new SteelSectionsSet();
        RequiredSteelSectionsUls = new SteelSectionsSet();
        RequiredSteelSectionsSls = new SteelSectionsSet();

        SteelPositions = new SteelPositions();
        EquivalentDiametersSet = new EquivalentDiametersSet();
    }

    /// <summary>
    /// Deep-copies the loads and steel sets; a null Results or steel set stays null in the copy.
    /// Steel positions and equivalent diameters are carried over by reference.
    /// </summary>
    public LoadsSectionResults(ILoadsSectionResults input) : base()
    {
        this.OriginalDiagram = input.OriginalDiagram;
        DiagramIndex = input.DiagramIndex;
        // Loads is copied without a null check, so the input must carry one.
        Loads = input.Loads.Copy();
        PracticalSteelSections = input.PracticalSteelSections?.Copy();
        RequiredSteelSectionsUls = input.RequiredSteelSectionsUls?.Copy();
        RequiredSteelSectionsSls = input.RequiredSteelSectionsSls?.Copy();
        SteelPositions = input.SteelPositions;
        EquivalentDiametersSet = input.EquivalentDiametersSet;
        Results = input.Results?.Copy();
    }

    /// <summary>
    /// Keeps the given loads section itself rather than a copy and marks the entry as coming from
    /// the Ref diagram. SteelPositions, EquivalentDiametersSet and Results are left null.
    /// </summary>
    public LoadsSectionResults(ILoadsSection loadsSection) : base()
    {
        Loads = loadsSection;
        OriginalDiagram = EnumDiagram.Ref;
        PracticalSteelSections = new SteelSectionsSet();
        RequiredSteelSectionsUls = new SteelSectionsSet();
        RequiredSteelSectionsSls = new SteelSectionsSet();
    }

    /// <summary>
    /// Builds the new entry through the copy constructor, so the two entries stay linked through
    /// their shared positions and diameters.
    /// </summary>
    public IDiagramEntry CopyFrom()
    {
        return new LoadsSectionResults(this);
    }
    public int DiagramIndex { get; set; }
    public EnumDiagram OriginalDiagram { get; set; }
    /// <summary>
    /// Reads Loads.Level without a null check, so Loads must be set before this is called.
    /// </summary>
    public double GetZ()
    {
        return Loads.Level.Meters;
    }
    public ISectionResults? Results { get; set; }
    public ISteelSectionsSet? PracticalSteelSections { get; set; }
    public ISteelPositions? SteelPositions { get; set; }
    public IEquivalentDiametersSet? EquivalentDiametersSet { get; set; }
}
