/*
 * Envelope of phase results with a name, number, change flags, ULS and SLS situations and sigma
 * SLS zones. It returns the sigma SLS value and GetWkMax for a section type, level and side. It
 * also holds module 2 phase results and circular cage results.
 */
using System.ComponentModel.DataAnnotations;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Results;
using ScageBusinessLibrary.Results.Circular;
using ScageBusinessLibrary.Shared;
using ScageBusinessLibrary.Wall;

namespace ScageBusinessLibrary.Phasage;

public interface IEnvelope
{
    string Name { get; set; }
    int Number { get; set; }
    bool HasChanged { get; set; }
    bool HasChangedShiftedCurves { get; set; }
    EnumUlsSituation UlsSituation { get; set; }
    EnumSlsSituation SlsSituation { get; set; }
    List<ISigmaSlsZone> SigmaSlsZones { get; }

    Pressure GetSigmaSls(WallSectionType sectionType, Length atLevel, EnumSide onSide);
    Length GetWkMax(WallSectionType sectionType, Length atLevel, EnumSide onSide);
    List<IPhaseResult> Module2Results { get; set; }
    ICircularCageResults CircularResults { get; set; }
}
