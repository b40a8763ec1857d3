/*
 * Looks up the gamma standard for a given design standard and structure type.
 */
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.SheetPileInputData;

namespace ScageBusinessLibrary.GenericProviders;

public interface IGammaStandardProvider
{
    GammaStandard GetGammaStandard(EnumStandard standard, EnumStructureType structureType);
}
