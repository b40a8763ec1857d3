/*
 * Project metadata: name, file path, calculation section, crack-opening switch, program source and
 * source file paths, structure type and standard, landmark with its personalized name, and
 * WkMaxCoefficient.
 */
using System.ComponentModel.DataAnnotations;
using SydeNo.ModelUtils;

namespace ScageBusinessLibrary.Options;

public interface IProjectInfos : IHasEnumSystem
{
    string Name { get; set; }
    string ProjectFilePath { get; set; }
    string CalculationSection { get; set; }

    bool EnableCrackOpening { get; set; }
    ProgramSource ProgramSource { get; set; }
    List<string> SourceFilesPath { get; }

    EnumStructureType StructureType { get; set; }
    EnumStandard Standard { get; set; }

    EnumLandmark LandMark { get; set; }
    string PersonnalizedLandmark { get; set; }
    double WkMaxCoefficient { get; set; }
}

public enum ProgramSource
{
    Rido = 0,
    KRea = 1
}
