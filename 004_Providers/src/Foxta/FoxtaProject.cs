using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Providers.Foxta.FoxtaResult;
using Providers.Foxta.OutputResult;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using SydeNo.Localisation;
using UnitsNet;

namespace Providers.Foxta
{
    /// <summary>
    /// The foundation program's results for one phase source. The result files of a project sit
    /// beside its project file and start with its name: each ".res02" file is a variant of the
    /// transversal pile analysis (moment and shear along the pile, one or more load cases) and each
    /// ".b06" file a variant of the axial analysis (normal force along the pile). A configuration
    /// picks a variant and a load case for the directions X and Y and a variant for Z; the loads
    /// are their combination along the pile, factored by the ULS partial factor for the ULS
    /// torsor. A group (Groupie) variant has one ".sci" file per pile, named after the variant then
    /// the pile ("group.P1.sci", "group.P2.sci": variant "group", piles P1 and P2), whose header
    /// gives the load cases (head loads) the piles share; a configuration picks a variant, a pile
    /// and a load case, whose moment and shear are the loads (direction X). These files give no
    /// pile coordinates, which stay zero.
    /// </summary>
    public class FoxtaProject
    {
        private const string TransversalExtension = "res02";
        private const string AxialExtension = "b06";
        private const string GroupieExtension = "sci";

        private readonly IPhaseSource _phaseSource;

        public FoxtaProject(IPhaseSource phaseSource)
        {
            _phaseSource = phaseSource;
        }

        /// <summary>
        /// Lists the variants found beside the configuration's project file. With reset (a newly
        /// chosen file), the former selections are cleared too.
        /// </summary>
        public void LoadPhaseSource(IFoxtaPhaseSourceConfig config, bool reset)
        {
            if (reset)
            {
                config.ResetConfig();
            }
            config.ResetLists();

            if (string.IsNullOrEmpty(config.PhaseSourceFile) || !File.Exists(config.PhaseSourceFile))
            {
                return;
            }

            config.PiecoefVariants.AddRange(FindVariants(config.PhaseSourceFile, TransversalExtension, ReadLoadCases));
            config.TaspieVariants.AddRange(FindVariants(config.PhaseSourceFile, AxialExtension, _ => new List<int>()));
            config.GroupieVariants.AddRange(FindGroupieVariants(config.PhaseSourceFile));
        }

        /// <summary>
        /// The loads of the phase source for the limit state, meshed at maxStep at most; an error
        /// text when a selected result cannot be read.
        /// </summary>
        public IList<ICircularLoadsSection> GetLoads(Length maxStep, EnumLimitState limitState, out string error)
        {
            error = string.Empty;
            var sls = limitState is EnumLimitState.Sls or EnumLimitState.Sls_Uls;
            var uls = limitState is EnumLimitState.Uls or EnumLimitState.Sls_Uls;

            var slsLoads = sls ? ReadConfig(_phaseSource.FoxtaSlsConfig, load => load.SlsTorsor, 1, ref error) : null;
            var ulsLoads = uls ? ReadConfig(_phaseSource.FoxtaUlsConfig, load => load.UlsTorsor, _phaseSource.FoxtaUlsConfig.PartialFactor, ref error) : null;
            if (!string.IsNullOrEmpty(error))
            {
                return new List<ICircularLoadsSection>();
            }

            var parts = new[] { slsLoads, ulsLoads }.Where(p => p != null).SelectMany(p => p).ToList();
            var levels = parts.Select(l => l.Level.Meters).Distinct().OrderByDescending(z => z).ToList();
            var loads = new List<ICircularLoadsSection>();
            for (var i = 0; i < levels.Count; i++)
            {
                var load = new CircularLoadsSection { Level = Length.FromMeters(levels[i]), Number = i + 1 };
                load.SlsTorsor.FillWith(0);
                load.UlsTorsor.FillWith(0);
                if (slsLoads != null) CopyAt(slsLoads, load, l => l.SlsTorsor);
                if (ulsLoads != null) CopyAt(ulsLoads, load, l => l.UlsTorsor);
                loads.Add(load);
            }

            var meshed = new UniformPhaseService.CircularUniformPhaseService().GetUniformDiagrams(new List<List<ICircularLoadsSection>> { loads }, maxStep, out var meshError);
            if (!string.IsNullOrEmpty(meshError) || meshed.Count == 0)
            {
                error = meshError;
                return loads;
            }
            return meshed[0];
        }

        private static List<IFoxtaVariant> FindVariants(string projectFile, string extension, Func<string, List<int>> readLoadCases)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(projectFile));
            var name = Path.GetFileNameWithoutExtension(projectFile);
            return Directory.GetFiles(folder, name + "*." + extension)
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .Select((file, index) => (IFoxtaVariant)new FoxtaVariant
                {
                    Name = Path.GetFileNameWithoutExtension(file),
                    Serial = index + 1,
                    LoadCases = readLoadCases(file),
                })
                .ToList();
        }

        /// <summary>
        /// The files of a variant's piles are grouped by the name before the pile's; a file with
        /// one head load (its header holds only the number of lines) has the one load case 1.
        /// </summary>
        private static List<IFoxtaVariant> FindGroupieVariants(string projectFile)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(projectFile));
            var name = Path.GetFileNameWithoutExtension(projectFile);
            return Directory.GetFiles(folder, name + "*." + GroupieExtension)
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                .GroupBy(f => Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(f)))
                .Select((files, index) => (IFoxtaVariant)new FoxtaVariant
                {
                    Name = files.Key,
                    Serial = index + 1,
                    GroupiePiles = files.Select(f => (IFoxtaGroupiePile)new FoxtaGroupiePile { Name = Path.GetExtension(Path.GetFileNameWithoutExtension(f)).TrimStart('.') }).ToList(),
                    LoadCases = ReadLoadCases(files.First()) is { Count: > 0 } loadCases ? loadCases : new List<int> { 1 },
                })
                .ToList();
        }

        /// <summary>
        /// A transversal result starts with the number of lines and the number of load cases.
        /// </summary>
        private static List<int> ReadLoadCases(string file)
        {
            var headline = File.ReadLines(file).FirstOrDefault() ?? "";
            var fields = Regex.Split(headline.Trim(), ExchangeFile.TAB);
            if (fields.Length < 2 || !int.TryParse(fields[1], out var count))
            {
                return new List<int>();
            }
            return Enumerable.Range(1, count).ToList();
        }

        private static string VariantFile(IFoxtaPhaseSourceConfig config, IFoxtaVariant variant, string extension)
        {
            var folder = Path.GetDirectoryName(Path.GetFullPath(config.PhaseSourceFile));
            return Path.Combine(folder, variant.Name + "." + extension);
        }

        /// <summary>
        /// Reads the selected variants of one configuration into one list of loads per direction,
        /// then sums them at every level found, each factored by factor.
        /// </summary>
        private static List<ICircularLoadsSection> ReadConfig(IFoxtaPhaseSourceConfig config, Func<ICircularLoadsSection, ICircularTorsor> torsor, double factor, ref string error)
        {
            var lists = new List<List<ICircularLoadsSection>>();
            var piecoef = config.FoxtaPhaseSourceModelType == EnumFoxtaPhaseSourceModelType.Piecoef_Taspie;
            if (!piecoef)
            {
                var variant = config.GroupieVariant;
                if (variant?.GroupiePile == null || variant.GroupiePile.IsDefaultVariant() || variant.LoadCase == -1)
                {
                    error = LocalizationProvider.Get("GroupieErrorMessage");
                    return null;
                }
                lists.Add(ReadGroupie(VariantFile(config, variant, variant.GroupiePile.Name + "." + GroupieExtension), variant.LoadCase, torsor));
            }
            if (piecoef && config.DirectionXPiecoefVariant != null && !config.DirectionXPiecoefVariant.IsDefaultVariant())
            {
                lists.Add(ReadTransversal(VariantFile(config, config.DirectionXPiecoefVariant, TransversalExtension), config.SelectedDirectionXPiecoefLoadCase, torsor, true));
            }
            if (piecoef && config.DirectionYPiecoefVariant != null && !config.DirectionYPiecoefVariant.IsDefaultVariant())
            {
                lists.Add(ReadTransversal(VariantFile(config, config.DirectionYPiecoefVariant, TransversalExtension), config.SelectedDirectionYPiecoefLoadCase, torsor, false));
            }
            if (piecoef && config.DirectionZTaspieVariant != null && !config.DirectionZTaspieVariant.IsDefaultVariant())
            {
                var reader = new Res02OutputFile
                {
                    SetAxial = (load, n) => torsor(load).N = n,
                    GetAxial = load => torsor(load).N,
                };
                using var stream = new StreamReader(VariantFile(config, config.DirectionZTaspieVariant, AxialExtension));
                lists.Add(reader.ReadFile(stream));
            }

            if (lists.Count == 0 || lists.Any(l => l == null || l.Count == 0))
            {
                error = LocalizationProvider.Get("PieceofLoadCaseNeededErrorMessage");
                return null;
            }

            var levels = lists.SelectMany(l => l).Select(l => l.Level.Meters).Distinct().OrderByDescending(z => z).ToList();
            var result = new List<ICircularLoadsSection>();
            foreach (var level in levels)
            {
                var load = new CircularLoadsSection { Level = Length.FromMeters(level) };
                load.SlsTorsor.FillWith(0);
                load.UlsTorsor.FillWith(0);
                foreach (var list in lists)
                {
                    Add(torsor(load), Interpolate(list, level, torsor), factor);
                }
                result.Add(load);
            }
            return result;
        }

        private static List<ICircularLoadsSection> ReadTransversal(string file, int loadCase, Func<ICircularLoadsSection, ICircularTorsor> torsor, bool directionX)
        {
            // A moment is kept on the positive or negative side by its sign.
            var reader = new Res02PiecoefOutputFile
            {
                LoadCaseIndex = loadCase,
                SetMoment = (load, m) =>
                {
                    if (directionX) { if (m >= Torque.Zero) torsor(load).MxPos = m; else torsor(load).MxNeg = m; }
                    else { if (m >= Torque.Zero) torsor(load).MyPos = m; else torsor(load).MyNeg = m; }
                },
                GetMoment = load => directionX ? torsor(load).MxPos + torsor(load).MxNeg : torsor(load).MyPos + torsor(load).MyNeg,
                SetShear = (load, v) => { if (directionX) torsor(load).Vx = v; else torsor(load).Vy = v; },
                GetShear = load => directionX ? torsor(load).Vx : torsor(load).Vy,
            };
            using var stream = new StreamReader(file);
            return reader.ReadFile(stream);
        }

        /// <summary>
        /// A pile's moment and shear for one load case, read as a transversal result in the
        /// direction X; a header of two fields marks the multiple head loads layout.
        /// </summary>
        private static List<ICircularLoadsSection> ReadGroupie(string file, int loadCase, Func<ICircularLoadsSection, ICircularTorsor> torsor)
        {
            var multiple = Regex.Split((File.ReadLines(file).FirstOrDefault() ?? "").Trim(), ExchangeFile.TAB).Length > 1;
            var reader = new SciPiecoefOutputFile
            {
                MultipleHeadLoadsIndex = multiple ? loadCase : -1,
                SetMoment = (load, m) => { if (m >= Torque.Zero) torsor(load).MxPos = m; else torsor(load).MxNeg = m; },
                GetMoment = load => torsor(load).MxPos + torsor(load).MxNeg,
                SetShear = (load, v) => torsor(load).Vx = v,
                GetShear = load => torsor(load).Vx,
            };
            using var stream = new StreamReader(file);
            return reader.ReadFile(stream);
        }

        /// <summary>
        /// The torsor of a list at a level, interpolated linearly between the two sections around
        /// it; beyond the ends, the end section's torsor.
        /// </summary>
        private static ICircularTorsor Interpolate(List<ICircularLoadsSection> list, double level, Func<ICircularLoadsSection, ICircularTorsor> torsor)
        {
            var sorted = list.OrderByDescending(l => l.Level.Meters).ToList();
            var above = sorted.LastOrDefault(l => l.Level.Meters >= level) ?? sorted[0];
            var below = sorted.FirstOrDefault(l => l.Level.Meters <= level) ?? sorted[^1];
            var result = new CircularLoadsSection { Level = Length.FromMeters(level) };
            result.SlsTorsor.FillWith(0);
            if (above == below || above.Level.Meters == below.Level.Meters)
            {
                Add(result.SlsTorsor, torsor(above), 1);
                return result.SlsTorsor;
            }
            var ratio = (level - below.Level.Meters) / (above.Level.Meters - below.Level.Meters);
            Add(result.SlsTorsor, torsor(below), 1 - ratio);
            Add(result.SlsTorsor, torsor(above), ratio);
            return result.SlsTorsor;
        }

        private static void Add(ICircularTorsor to, ICircularTorsor from, double factor)
        {
            to.N += from.N * factor;
            to.NPos += from.NPos * factor;
            to.NNeg += from.NNeg * factor;
            to.MxPos += from.MxPos * factor;
            to.MxNeg += from.MxNeg * factor;
            to.MyPos += from.MyPos * factor;
            to.MyNeg += from.MyNeg * factor;
            to.Vx += from.Vx * factor;
            to.VxPos += from.VxPos * factor;
            to.VxNeg += from.VxNeg * factor;
            to.Vy += from.Vy * factor;
            to.VyPos += from.VyPos * factor;
            to.VyNeg += from.VyNeg * factor;
        }

        private static void CopyAt(List<ICircularLoadsSection> list, ICircularLoadsSection load, Func<ICircularLoadsSection, ICircularTorsor> torsor)
        {
            Add(torsor(load), Interpolate(list, load.Level.Meters, torsor), 1);
        }
    }
}
