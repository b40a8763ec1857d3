using MessagePack;

namespace QuaviFen.Meshers.Models;

/// <summary>
/// Résultats du phasage en vue display.
/// <para>
/// Cet object est scindé du object PhasageResult, afin de spécialiser une sérialisation necessaire pour la comm en 2 tasks LoadMesh et LoadPhasage pour phasage
/// </para>
/// </summary>
[MessagePackObject(false)]
public class PhasageResults
{
    /// <summary>
    /// The integer keys define the binary layout. Renumbering or reusing a key breaks reading data
    /// written with the previous layout. A new instance starts with empty lists.
    /// </summary>
    [Key(0)]
    public List<PopulatedMeshTieRod> TieRods { get; set; } = new List<PopulatedMeshTieRod>();
    [Key(1)]
    public List<PopulatedMeshNode> Nodes { get; set; } = new List<PopulatedMeshNode>();
    [Key(2)]
    public List<PopulatedPunctualForce> PunctualForces { get; set; } = new List<PopulatedPunctualForce>();
    [Key(3)]
    public List<PopulatedMeshTriangle> Triangles { get; set; } = new List<PopulatedMeshTriangle>();
    [Key(4)]
    public List<PopulatedMeshQuad> Quads { get; set; } = new List<PopulatedMeshQuad>();
    [Key(5)]
    public List<PopulatedMeshSegment> Segments { get; set; } = new List<PopulatedMeshSegment>();
    [Key(6)]
    public List<PopulatedSurfaceForce> SurfaceForces { get; set; } = new List<PopulatedSurfaceForce>();
}
