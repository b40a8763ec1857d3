using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Shared;
using System.Collections.Generic;
using UnitsNet;

namespace ScageBusinessLibrary.Wall;

/// <summary>
/// Groups concrete, steel and partial factors under one national annex so they stay consistent.
/// </summary>
public interface IWallMaterial
{
    /// <summary>
    /// Prefer ChangeNationalAnnex when the annex changes, so dependent material values follow it.
    /// </summary>
    public StandardAnnexEnum StandardAnnex { get; set; }

    /// <summary>
    /// Concrete class.
    /// </summary>
    IConcrete Concrete { get; }

    /// <summary>
    /// Concrete design parameters.
    /// </summary>
    IConcreteDesignParameters ConcreteDesignParameters { get; }

    /// <summary>
    /// Steel class.
    /// </summary>
    ISteel Steel { get; }

    /// <summary>
    /// Part factor for various types of situation (permanent, favourable, unfavourable, accidental, ...).
    /// </summary>
    /// <para> Keys are <see cref="ScageBusinessLibrary.LoadResistanceFactorsLists"/> type.</para>
    /// Values are <see cref="IPartialFactorSet"/> containing the partial factors to use.
    IDictionary<System.Enum, IPartialFactorSet> PartialFactors { get; }

    /// <summary>
    /// Applies the annex to the material as a whole, which may update concrete, steel and partial
    /// factors together.
    /// </summary>
    void ChangeNationalAnnex(StandardAnnexEnum annex);
}
