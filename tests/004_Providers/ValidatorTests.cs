using CommonServiceLocator;
using Providers.Validation.ModelValidation;
using Providers.Validation.ModelValidation.CircularCage;
using Providers.Validation.ModelValidation.CircularPreliminaryDesign;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.PreliminaryDesign;
using UnitsNet;

namespace Tests.Providers;

public class ValidatorTests
{
    /// <summary>
    /// A circular cage without element is invalid, so no cage result is asked from the kernel.
    /// </summary>
    [Fact]
    public void CircularCageNeedsAnElement()
    {
        ProvidersLocator.Install();
        var project = ServiceLocator.Current.GetInstance<IScageProject>();
        project.CalculationParameters.SectionType = WallSectionType.Circular;

        var validatable = new ValidatableCircularCage(project.CircularCage, project, ServiceLocator.Current.GetInstance<IProjectInfos>());

        Assert.False(validatable.Validate());
        Assert.Contains(validatable.Errors, e => e.Contains("Cage element"));
    }

    /// <summary>
    /// A cross tie whose bar type is not set (a name the catalogue does not hold) is reported invalid instead of
    /// stopping the cage's validation.
    /// </summary>
    [Fact]
    public void CrossTieWithoutBarTypeIsInvalid()
    {
        ProvidersLocator.Install();
        var geometry = new RectangularSectionGeometry();
        var cage = new global::ScageBusinessLibrary.RectangularCage.RectangularCage(geometry);
        var zone = new global::ScageBusinessLibrary.RectangularCage.RectangularTransversalZone(new global::ScageBusinessLibrary.RectangularCage.RectangularCageElement(cage));
        var folding = ServiceLocator.Current.GetInstance<global::Providers.Module2.ICrossTieFoldingProvider>().GetFoldingByName("Folding_1");
        var tie = new global::ScageBusinessLibrary.RectangularCage.CrossTie(cage, folding, null);

        var validatable = new global::Providers.Validation.ModelValidation.Cage.ValidatableCrossTie(tie, zone, geometry, ServiceLocator.Current.GetInstance<IProjectInfos>());

        Assert.False(validatable.Validate());
        Assert.Equal(cage.GetInnerThickness().Meters, tie.GetAxialWidth().Meters, 9);
    }

    [Theory]
    [InlineData(0.8, true)]
    [InlineData(0, false)]
    public void DiameterMustBePositive(double meters, bool valid)
    {
        ProvidersLocator.Install();
        var diameter = ServiceLocator.Current.GetInstance<IDiameter>();
        diameter.Value = Length.FromMeters(meters);

        Assert.Equal(valid, new ValidatableDiameter(diameter).Validate());
    }

    /// <summary>
    /// The pile search refuses a minimal steel ratio above the maximal one, and an SLS steel stress
    /// above the steel's yield strength.
    /// </summary>
    [Fact]
    public void PileSearchChecksRatioOrderAndSteelStress()
    {
        ProvidersLocator.Install();
        var project = ServiceLocator.Current.GetInstance<IScageProject>();
        var parameters = ServiceLocator.Current.GetInstance<ICircularPreliminaryDesignResearchParameters>();
        parameters.LongitudinalRatioSteelMin = 0.005;
        parameters.LongitudinalRatioSteelMax = 0.04;
        parameters.TransversalRatioMin = 0.001;
        parameters.RatioSteelNumberOfValues = 5;
        parameters.SteelPositionFromEdge = Length.FromMeters(0.07);
        parameters.SteelSlsAllowedStress = project.WallMaterial.Steel.Fyk * 0.8;
        var diameter = ServiceLocator.Current.GetInstance<IDiameter>();
        diameter.Value = Length.FromMeters(1);
        parameters.DiameterItems = [diameter];
        var infos = ServiceLocator.Current.GetInstance<IProjectInfos>();

        Assert.True(new ValidatableCircularPreliminaryDesignResearchParameters(parameters, infos, project.WallMaterial).Validate());

        parameters.LongitudinalRatioSteelMin = 0.05;
        Assert.False(new ValidatableCircularPreliminaryDesignResearchParameters(parameters, infos, project.WallMaterial).Validate());

        parameters.LongitudinalRatioSteelMin = 0.005;
        parameters.SteelSlsAllowedStress = project.WallMaterial.Steel.Fyk * 1.1;
        Assert.False(new ValidatableCircularPreliminaryDesignResearchParameters(parameters, infos, project.WallMaterial).Validate());
    }

    /// <summary>
    /// A Foxta source for both limit states (Sls_Uls, as the wizard sets it) has both configurations
    /// checked: a group model with no pile chosen is refused.
    /// </summary>
    [Fact]
    public void FoxtaSourceForBothLimitStatesChecksItsConfigurations()
    {
        ProvidersLocator.Install();
        var source = ServiceLocator.Current.GetInstance<IPhaseSource>();
        source.PhaseSourceType = EnumPhaseSourceType.Foxta;
        source.LimitState = EnumLimitState.Sls_Uls;
        source.FoxtaUlsConfig.FoxtaPhaseSourceModelType = EnumFoxtaPhaseSourceModelType.Groupie;

        var validatable = new ValidatableFoxtaPhaseSourceValidatable(source);

        Assert.False(validatable.Validate());
        Assert.Contains(global::SydeNo.Localisation.LocalizationProvider.Get("GroupieErrorMessage"), validatable.Errors);
    }
}
