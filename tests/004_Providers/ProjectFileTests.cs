/*
 * Round-trips a project and an options file through their serializer proxies and compares what
 * comes back. The first test builds a rectangular wall with a concrete grade, a calculation step,
 * one envelope, one phase holding one loads section, and one calculator line. It saves that to a
 * temporary .scg file, reads it into a newly resolved IScageFile and checks each value. The second
 * test writes ScageOptions to XML and reads them into an instance built with a different language,
 * so a match shows that the values came from the file.
 */
using CommonServiceLocator;
using Providers.Files;
using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Phasage;
using ScageBusinessLibrary.Wall;
using UnitsNet;

namespace Tests.Providers;

public class ProjectFileTests
{
    /// <summary>
    /// A project saved to a .scg file opens again with its section, materials, phasage
    /// (envelope, phase and loads), calculator lines and options as they were.
    /// </summary>
    [Fact]
    public void SavedProjectOpensWithNothingLost()
    {
        // Install has to come first, because every GetInstance call below resolves through the
        // container it sets up.
        ProvidersLocator.Install();
        var file = ServiceLocator.Current.GetInstance<IScageFile>();
        file.ProjectInfos.Name = "Wall W1";
        var project = file.ProjectCaseManager.CurrentCase.ScageProject;
        project.CalculationParameters.SectionType = WallSectionType.Rectangular;
        project.CalculationParameters.RectangularSectionGeometry.Thickness = Length.FromMeters(0.6);
        project.WallMaterial.Concrete.Fck = Pressure.FromMegapascals(35);
        project.Phasage.PhasageParameters.MaxCalculationStep = Length.FromMeters(0.5);

        var envelope = ServiceLocator.Current.GetInstance<IEnvelope>();
        envelope.Name = "E1";
        envelope.Number = 1;
        envelope.UlsSituation = EnumUlsSituation.Accidental;
        project.Phasage.AddEnvelope(envelope);
        var phase = ServiceLocator.Current.GetInstance<IPhase>();
        phase.Name = "Excavation";
        phase.Number = 1;
        // The phase refers to the envelope, so GetPhasesForEnvelope can find it again after
        // reading.
        phase.RefEnvelope = envelope;
        var loads = ServiceLocator.Current.GetInstance<ILoadsSection>();
        loads.Level = Length.FromMeters(-3);
        // The ULS and SLS fields get different kinds of values with different signs, so a swap
        // between the two states, or between the positive and negative fields, would fail the
        // checks.
        loads.Uls.MPos = Torque.FromKilonewtonMeters(250);
        loads.Sls.VNeg = Force.FromKilonewtons(-40);
        phase.LoadsSection.Add(loads);
        project.Phasage.AddPhase(phase);

        var line = ServiceLocator.Current.GetInstance<ISectionCalculationParameters>();
        line.LoadSection.Uls.N = Force.FromKilonewtons(120);
        line.CrackOpeningInputParameters.CrackOpeningRequested = true;
        // The calculator line belongs to the file rather than to the case, so the test reads it
        // back from the opened file.
        file.ReinforcedConcreteCalculator.DesignParameters.Add(line);

        var path = Path.Combine(Path.GetTempPath(), $"h004_{Guid.NewGuid():N}.scg");
        try
        {
            file.GetSerializerProxy().Serialize(path);

            // A freshly resolved file already has a current case, as the code above shows, so its
            // cases are cleared before reading and Assert.Single sees only the saved one.
            var opened = ServiceLocator.Current.GetInstance<IScageFile>();
            opened.ProjectCaseManager.Cases.Clear();
            opened.GetSerializerProxy().DeserializeFromFile(path);

            // The project name is kept on the file's ProjectInfos, outside the cases, and is read
            // back from there.
            Assert.Equal("Wall W1", opened.ProjectInfos.Name);
            var read = Assert.Single(opened.ProjectCaseManager.Cases).ScageProject;
            Assert.Equal(0.6, read.CalculationParameters.RectangularSectionGeometry.Thickness.Meters, 9);
            Assert.Equal(35, read.WallMaterial.Concrete.Fck.Megapascals, 9);
            Assert.Equal(0.5, read.Phasage.PhasageParameters.MaxCalculationStep.Meters, 9);
            var readEnvelope = Assert.Single(read.Phasage.Envelopes);
            Assert.Equal(EnumUlsSituation.Accidental, readEnvelope.UlsSituation);
            // The phase is reached through its envelope, which checks that the link between phase
            // and envelope survives the save.
            var readPhase = Assert.Single(read.Phasage.GetPhasesForEnvelope(readEnvelope));
            Assert.Equal("Excavation", readPhase.Name);
            var readLoads = Assert.Single(readPhase.LoadsSection);
            Assert.Equal(-3, readLoads.Level.Meters, 9);
            Assert.Equal(250, readLoads.Uls.MPos.KilonewtonMeters, 9);
            Assert.Equal(-40, readLoads.Sls.VNeg.Kilonewtons, 9);
            var readLine = Assert.Single(opened.ReinforcedConcreteCalculator.DesignParameters);
            Assert.Equal(120, readLine.LoadSection.Uls.N.Kilonewtons, 9);
            Assert.True(readLine.CrackOpeningInputParameters.CrackOpeningRequested);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void SavedOptionsAreReadBack()
    {
        // Install also registers ScageOptions under IOptionFile, the interface the serializer
        // proxy is asked for below.
        ProvidersLocator.Install();
        var options = new global::Providers.Options.ScageOptions { Language = "fr", NumberOfBarsPerGroup = 4, DisableModule2 = true };
        var path = Path.Combine(Path.GetTempPath(), $"h004_{Guid.NewGuid():N}.xml");
        try
        {
            options.GetSerializerProxy<IOptionFile>().Serialize(path);
            // This instance starts with en and leaves the other two fields unset, so reading back
            // fr, 4 and true can only come from the file.
            var read = new global::Providers.Options.ScageOptions { Language = "en" };
            read.GetSerializerProxy<IOptionFile>().DeserializeFromFile(path);
            Assert.Equal(("fr", 4, true), (read.Language, read.NumberOfBarsPerGroup, read.DisableModule2));
        }
        finally
        {
            File.Delete(path);
        }
    }
}
