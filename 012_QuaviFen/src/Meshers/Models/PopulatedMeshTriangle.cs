/*
 * Triangle mesh element serialized with MessagePack: three PopulatedMeshNode corners plus
 * activity, material, thermal and soil fields, each stored under a fixed integer key from 0 to 14.
 */
using MessagePack;
using MessagePack.Formatters;

namespace QuaviFen.Meshers.Models;

[MessagePackObject(false)]
public class PopulatedMeshTriangle
{
    /// <summary>
    /// MessagePack builds instances through this constructor, matching its parameters to keys 0 to
    /// 3; the remaining keyed properties are then assigned through their setters.
    /// </summary>
    [SerializationConstructor]
    public PopulatedMeshTriangle(int index, PopulatedMeshNode node1, PopulatedMeshNode node2, PopulatedMeshNode node3)
    {
        Index = index;
        Node1 = node1;
        Node2 = node2;
        Node3 = node3;
    }

    /// <summary>
    /// Index has a private setter, so outside code can set it only through the constructor; the key
    /// numbers define the serialized layout, and changing them breaks reading of data written
    /// earlier.
    /// </summary>
    [Key(0)]
    public int Index
    {
        get; private set;
    }

    [Key(1)]
    public PopulatedMeshNode Node1
    {
        get; set;
    }

    [Key(2)]
    public PopulatedMeshNode Node2
    {
        get; set;
    }

    [Key(3)]
    public PopulatedMeshNode Node3
    {
        get; set;
    }

    [Key(4)]
    public bool IsActif
    {
        get; set;
    }

    [Key(5)]
    public int TypeJoi
    {
        get; set;
    }

    [Key(6)]
    public double ModuleYoung
    {
        get; set;
    }

    [Key(7)]
    public double CoefficientPoisson
    {
        get; set;
    }

    [Key(8)]
    public double Epaisseur
    {
        get; set;
    }

    [Key(9)]
    public double PoidsSurfacique
    {
        get; set;
    }

    [Key(10)]
    public double Temperature
    {
        get; set;
    }

    [Key(11)]
    public double CoefficientDilatationThermiqueLineaire
    {
        get; set;
    }

    [Key(12)]
    public int SolBase
    {
        get; set;
    }

    [Key(13)]
    public int SolInterieur
    {
        get; set;
    }

    [Key(14)]
    public int SolExterieur
    {
        get; set;
    }
}
