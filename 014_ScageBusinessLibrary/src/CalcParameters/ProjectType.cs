/*
 * Lists the two design stages a project can be in: preliminary or detailed.
 */
namespace ScageBusinessLibrary.CalcParameters;

public enum ProjectType
{
    PreliminaryDesign,
    DetailedDesign
}
