/*
 * Checks that quantities left unset load as zero or are refused, instead of failing on NaN. A
 * pressure formatter is given an empty field. A rectangular cage is deserialized from XML whose
 * column and level elements lack attributes. A phase source has a NaN Excel reference level, which
 * extraction must refuse with a typed exception. The cage and phase tests get their objects from
 * the service locator, so they call ProvidersLocator.Install first. The Excel test writes a
 * temporary workbook through the ExcelPhaseImportTests helpers and deletes it in a finally block.
 */
using System.Xml.Linq;
using Common.Exceptions;
using CommonServiceLocator;
using Providers;
using Providers.DataFormater;
using Providers.Files;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.RectangularCage;
using SydeNo.ModelUtils;
using UnitsNet;

namespace Tests.Providers;

/// <summary>
/// UnitsNet 5 takes no NaN: a value not set is zero.
/// </summary>
public class UnsetQuantityTests
{
    [Fact]
    public void EmptyFieldGivesZero()
    {
        // The formatter starts at 5 MPa, so getting zero back shows the empty field does not just
        // return the value already held.
        var formater = new PressureDataFormater { Value = Pressure.FromMegapascals(5) };

        Assert.Equal(Pressure.Zero, formater.FromString(string.Empty, EnumUnitSystem.Metric));
    }

    [Fact]
    public void CageWithMissingAttributesOpens()
    {
        ProvidersLocator.Install();
        var cage = ServiceLocator.Current.GetInstance<IRectangularCage>();
        var xml = XElement.Parse("<Case><Cage><ConcretingColumns><ConcretingColumn D=\"0.1\"/></ConcretingColumns>"
            + "<PersonnalizedLevels><PersonnalizedLevel/></PersonnalizedLevels></Cage></Case>");

        cage.GetSerializerProxy().ContinueDeserialization(xml);

        var column = Assert.Single(cage.ConcretingColumnItems);
        // The column gives only D, so its X position falls back to 0 while the given diameter 0.1
        // m is read.
        Assert.Equal((0d, 0.1), (column.XPosition.Meters, column.Diameter.Meters));
        // A PersonnalizedLevel element with no value becomes one level of zero length.
        Assert.Equal(Length.Zero, Assert.Single(cage.PersonnalizedLevels));
    }

    /// <summary>
    /// Depths need a reference level; one not set (null, saved as NaN) is refused.
    /// </summary>
    [Fact]
    public void DepthsWithoutReferenceLevelAreRefused()
    {
        ProvidersLocator.Install();
        var path = ExcelPhaseImportTests.WriteWorkbook(new[] { 0d, 0, 0, 0 }, new[] { 2d, 0, 0, 0 }, new[] { 4d, 0, 0, 0 });
        try
        {
            var source = ExcelPhaseImportTests.Source(path, EnumLimitState.Sls);
            source.GetSerializerProxy().ContinueDeserialization(XElement.Parse("<PhaseSource ExcelRefLevel=\"NaN\" LimitState=\"Sls\"><Phases/></PhaseSource>"));
            var provider = PhasageInfosProvider.GetProvider(source);

            var error = Assert.Throws<FileProviderException>(() => provider.ExtractPhases(ServiceLocator.Current.GetInstance<IPhasage>(), out _));
            Assert.Equal(FileProviderExceptionType.MissingExcelRefLevels, error.ExceptionType);
        }
        finally
        {
            File.Delete(path);
        }
    }
}
