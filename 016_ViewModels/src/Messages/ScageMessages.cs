/*
 * Declares three enumerations: the views that can be shown, the kinds of data change, and the
 * calculation scopes Module1 and All.
 */
namespace ViewModels.Messages;
public enum EnumView
{
    Calculator,
    Help,
    About
}

public enum DataChangedType
{
    Module1ShiftedCurves,
    PilePreliminaryDesign,
    CircularPreliminaryDesignInteractionDiagram,
    Module1,
    Module1AndCage,
    Module1AllCases,
    Cage,
    All,
    NoImpact,
}

public enum CalculationType
{
    Module1,
    All
}
