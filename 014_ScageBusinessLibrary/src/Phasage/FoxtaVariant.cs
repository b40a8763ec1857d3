/*
 * Describes one Foxta variant with its piles and load cases. It offers a deep copy, a default
 * instance and a check for that default.
 */
using System.Collections.Generic;
using System.Linq;

namespace ScageBusinessLibrary.Phasage;

public class FoxtaVariant : IFoxtaVariant
{
    public string Name { get; set; } = "";

    public int Serial { get; set; }
    public List<IFoxtaGroupiePile> GroupiePiles { get; set; } = [];
    public IFoxtaGroupiePile GroupiePile { get; set; }
    public List<int> LoadCases { get; set; } = [];
    public int LoadCase { get; set; } = -1;

    /// <summary>
    /// Piles are copied one by one and the load case list is rebuilt, so editing the copy leaves
    /// this variant unchanged.
    /// </summary>
    public IFoxtaVariant Copy()
    {
        return new FoxtaVariant
        {
            Name = Name,
            Serial = Serial,
            GroupiePiles = GroupiePiles.Select(x => x.Copy()).ToList(),
            GroupiePile = GroupiePile?.Copy(),
            LoadCases = [.. LoadCases],
            LoadCase = LoadCase
        };
    }

    public static IFoxtaVariant GetDefaultVariant()
    {
        return new FoxtaVariant
        {
            Name = "",
            Serial = -1,
            LoadCase = -1,
            GroupiePile = FoxtaGroupiePile.GetDefaultVariant()
        };
    }

    public bool IsDefaultVariant()
    {
        // This is looser than the pile check: a variant named "V1" with Serial -1, or one with
        // Serial 3 and an empty name, both count as default.
        return string.IsNullOrEmpty(Name) || Serial == -1;
    }
}
