/*
 * Result records for a circular section. The abstract CircularResults holds what ULS and SLS
 * share; CircularResultsUls adds shear results and an interaction diagram, and CircularResultsSls
 * adds stresses, allowable stresses, crack results and a diagram. The defaults make every quantity
 * zero, every list and diagram a new empty object, and IsValid false, so a result reads as not
 * valid until a check sets it. SlsCrackSideResults is the only reference left null.
 */
using ScageBusinessLibrary.Results.Design.Sls.Crack.Interfaces;

namespace ScageBusinessLibrary.Results.Circular;

/// <summary>
/// What ULS and SLS results of a circular section share: the torsor, where it applies, the
/// allowable bending and how much of it is used.
/// </summary>
public interface ICircularResults
{
    /// <summary>
    /// Item1 is a force and Item2 a torque; the implementation starts both at zero.
    /// </summary>
    Tuple<Force, Torque> EquivalentTorsor { get; set; }
    Tuple<Length, Length> TorsorPosition { get; set; }
    List<Point2D> NeutralAxisExtremPoints { get; set; }
    /// <summary>
    /// AllowableBending is the denominator of the mobilization rate: for example, 0.3 MN·m applied
    /// against 0.4 MN·m allowable gives 75.
    /// </summary>
    Torque AllowableBending { get; set; }

    /// <summary>
    /// 100 M / Mallowable, in percent.
    /// </summary>
    double MobilizationRateOfBendingStrength { get; set; }
    bool IsValid { get; set; }
}

public interface ICircularResultsUls : ICircularResults
{
    IInteractionDiagramUls UlsInteractionDiagram { get; set; }
    IShearResultsUls UlsShearResults { get; set; }
}

public interface ICircularResultsSls : ICircularResults
{
    Pressure ConcreteStress { get; set; }
    Length ConcreteStressPosition { get; set; }
    Pressure SteelStress { get; set; }
    Pressure SteelHomogenizedStress { get; set; }
    Pressure SteelHomogenizedAllowableStress { get; set; }
    Pressure SteelAllowableStress { get; set; }
    Length SteelStressPosition { get; set; }
    Pressure LowerStress { get; set; }
    Length LowerStressLevel { get; set; }
    bool IsThereSlsCrackSideResults { get; set; }
    ISlsCrackSideResults SlsCrackSideResults { get; set; }
    IInteractionDiagramSls SlsInteractionDiagram { get; set; }
}

public abstract class CircularResults : ICircularResults
{
    public Tuple<Force, Torque> EquivalentTorsor { get; set; } = new(Force.Zero, Torque.Zero);
    public Tuple<Length, Length> TorsorPosition { get; set; } = new(Length.Zero, Length.Zero);
    public List<Point2D> NeutralAxisExtremPoints { get; set; } = new();
    public Torque AllowableBending { get; set; } = Torque.Zero;
    public double MobilizationRateOfBendingStrength { get; set; }
    public bool IsValid { get; set; }
}

public class CircularResultsUls : CircularResults, ICircularResultsUls
{
    /// <summary>
    /// Both ULS parts are created along with the result, so they are not null unless a caller
    /// replaces them.
    /// </summary>
    public IInteractionDiagramUls UlsInteractionDiagram { get; set; } = new InteractionDiagramUls();
    public IShearResultsUls UlsShearResults { get; set; } = new ShearResultsUls();
}

public class CircularResultsSls : CircularResults, ICircularResultsSls
{
    public Pressure ConcreteStress { get; set; } = Pressure.Zero;
    public Length ConcreteStressPosition { get; set; } = Length.Zero;
    public Pressure SteelStress { get; set; } = Pressure.Zero;
    public Pressure SteelHomogenizedStress { get; set; } = Pressure.Zero;
    public Pressure SteelHomogenizedAllowableStress { get; set; } = Pressure.Zero;
    public Pressure SteelAllowableStress { get; set; } = Pressure.Zero;
    public Length SteelStressPosition { get; set; } = Length.Zero;
    public Pressure LowerStress { get; set; } = Pressure.Zero;
    public Length LowerStressLevel { get; set; } = Length.Zero;
    /// <summary>
    /// IsThereSlsCrackSideResults defaults to false and SlsCrackSideResults to null; they are
    /// independent properties, and nothing here keeps them in step.
    /// </summary>
    public bool IsThereSlsCrackSideResults { get; set; }
    public ISlsCrackSideResults SlsCrackSideResults { get; set; }
    public IInteractionDiagramSls SlsInteractionDiagram { get; set; } = new InteractionDiagramSls();
}
