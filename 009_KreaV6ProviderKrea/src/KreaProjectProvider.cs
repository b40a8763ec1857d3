/*
 * Loads a Krea project through ProjectHelper after replacing process-wide statics with minimal
 * implementations: logger, exception manager, localizer, options, external data and protection
 * connector. It then condenses the project's SLS and ULS result tables. Each filter keeps the
 * first line, drops lines that match a reference line on seven fixed columns, and hands the kept
 * list to AddNullMomentPointSls or AddNullMomentPointUls. Those insert a linearly interpolated
 * zero-moment line wherever the bending moment changes sign between consecutive lines. Because
 * LoadsKreaProject overwrites static singletons, it affects every other user of them in the
 * process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using CommonServiceLocator;
using Hasp4KRea.Connectors;
using QuaviFen;
using QuaviFen.Assistants.Paroi;
using QuaviFen.ConvertibleData;
using QuaviFen.DonneesInitiales;
using QuaviFen.Localization;
using QuaviFen.Resultats;
using QuaviFen.Serialization;
using Logger = QuaviFen.Logger;
using Path = System.IO.Path;

namespace KreaV6Provider.Krea
{
    public class KreaProjectProvider
    {
        /// <summary>
        /// Discards every log call; ProjectHelper.LoadProject calls Logger.Instance.Log without a
        /// null check, so some logger has to be installed before loading.
        /// </summary>
        private class FakeLogger : ILogger
        {
            public void Log(LogLevel iMyLogLevel, string iStrMessage)
            {
            }

            public void Log(LogLevel iMyLogLevel, string iStrMessage, Exception iEException)
            {
            }

            public void LogAction(string parent, string message)
            {
            }
        }

        private class FakeExceptionManager : IExceptionManager
        {
            public bool SilentMode { get; set; }
            public bool ThrowMode { get; set; }
            public bool NoisyMode { get; set; }

            /// <summary>
            /// Rethrows exceptions reported at ERROR level and ignores every other level; the three
            /// mode flags are stored but not read here.
            /// </summary>
            public void ManageException(Exception e, LogLevel level)
            {
                if (level == LogLevel.ERROR)
                    throw e;
            }
        }

        private class FakeKreaLocalizer : ILocalizer
        {
            public string this[string code, LocalizedGroup group] => "";
        }

        /// <summary>
        /// Columns that decide whether an SLS line duplicates its reference line; a line equal on
        /// all seven is dropped even if its other columns differ.
        /// </summary>
        static readonly LigneResultatsELS.EnumColonnesResultats[] SlsDataToCompare =
        [
                LigneResultatsELS.EnumColonnesResultats.N_Ctr,
                LigneResultatsELS.EnumColonnesResultats.CaseGaucheMatricielle,
                LigneResultatsELS.EnumColonnesResultats.CalculType,
                LigneResultatsELS.EnumColonnesResultats.SpecType,
                LigneResultatsELS.EnumColonnesResultats.PosLat,
                LigneResultatsELS.EnumColonnesResultats.Longueur,
                LigneResultatsELS.EnumColonnesResultats.PosVert
        ];
        static readonly LigneResultatsELS.EnumColonnesResultats[] UlsDataToCompare =
        [
                LigneResultatsELS.EnumColonnesResultats.N_Ctr,
                LigneResultatsELS.EnumColonnesResultats.CaseGaucheMatricielle,
                LigneResultatsELS.EnumColonnesResultats.CalculType,
                LigneResultatsELS.EnumColonnesResultats.SpecType,
                LigneResultatsELS.EnumColonnesResultats.PosLat,
                LigneResultatsELS.EnumColonnesResultats.Longueur,
                LigneResultatsELS.EnumColonnesResultats.PosVert
        ];




        public static Project LoadsKreaProject(string fileName)
        {
            // Each assignment replaces a static shared by the whole process, so callers that
            // already set these services lose their own instances.
            Logger.Instance = new FakeLogger();
            ExceptionManager.Manager = new FakeExceptionManager();
            ProgramOptions.CurrentProgramOptions = new ProgramOptions();
            ExternalDataSoils.Instance = new ExternalDataSoils();
            ExternalDataPiles.Instance = new ExternalDataPiles();
            ExternalDataSteelSections.Instance = new ExternalDataSteelSections();
            Project.Localizer = new FakeKreaLocalizer();

            // Only the connector object is created; no login is attempted because
            // ConnectProtectionKRea is not called here.
            ProtectionHelper.Protection = ProtectionHelper.InitProtectKRea();
            return ProjectHelper.LoadProject(fileName);
        }

        /// <summary>
        /// Returns null for a null table and an empty list for a table without lines. Otherwise the
        /// first line always survives, which AddNullMomentPointSls needs because it reads index 0.
        /// </summary>
        public static List<LigneResultatsELS> GetFilteredSlsResults(ResultatsELS toFilter)
        {
            if (toFilter == null)
                return null;

            var result = new List<LigneResultatsELS>();
            if (toFilter.LignesResultats.Count == 0)
                return result;
            LigneResultatsELS refLine = toFilter.LignesResultats[0];
            result.Add(refLine);
            foreach (var line in toFilter.LignesResultats)
            {
                if (!AreSame(line, refLine, SlsDataToCompare))
                {
                    result.Add(line);
                }
                // refLine moves to every line, kept or not, so each line is compared with its
                // immediate predecessor; a PosVert drift of 5e-7 per step is never kept.
                refLine = line;
            }

            result = AddNullMomentPointSls(result);
            return result;
        }

        /// <summary>
        /// Copies the lines in order and inserts an extra line between two consecutive lines whose
        /// moments lie on different sides of zero. The extra line is cloned from the earlier one,
        /// with moment 0 at an interpolated level and the effort and Miss values interpolated at
        /// that level.
        /// </summary>
        private static List<LigneResultatsELU> AddNullMomentPointUls(IReadOnlyList<LigneResultatsELU> toFilter)
        {
            // The initial signeF is overwritten before it is read; a moment of exactly 0 counts as
            // non-positive, like a negative one.
            bool signeF = toFilter[0].ValeurCalculMomentFlechissant.Value > 0;
            LigneResultatsELU turningLine = toFilter[0];
            var resultList = new List<LigneResultatsELU>();
            foreach (LigneResultatsELU iter in toFilter)
            {
                bool signePrevF = turningLine.ValeurCalculMomentFlechissant.Value > 0;
                signeF = iter.ValeurCalculMomentFlechissant.Value > 0;
                if (signePrevF != signeF)
                {
                    var newLine = new LigneResultatsELU();
                    newLine.CopyFrom(turningLine);
                    newLine.ValeurCalculMomentFlechissant.Value = 0;
                    // Example: moment 10 at level 2, then -30 at level 6, gives level 2 + 4 × (0 −
                    // 10)/(−30 − 10) = 3; the denominator cannot be zero because the moments lie
                    // on different sides of zero.
                    newLine.Niveau.Value = InterpolationY(turningLine.ValeurCalculMomentFlechissant.Value, iter.ValeurCalculMomentFlechissant.Value, turningLine.Niveau.Value, iter.Niveau.Value, 0);
                    // In that example each value is read at level 3, a quarter of the way from the
                    // earlier line to the later one.
                    newLine.ValeurCalculEffortTranchant.Value = InterpolationX(turningLine.ValeurCalculEffortTranchant.Value, iter.ValeurCalculEffortTranchant.Value, turningLine.Niveau.Value, iter.Niveau.Value, newLine.Niveau.Value);
                    newLine.ValeurCalculEffortNormal.Value = InterpolationX(turningLine.ValeurCalculEffortNormal.Value, iter.ValeurCalculEffortNormal.Value, turningLine.Niveau.Value, iter.Niveau.Value, newLine.Niveau.Value);
                    newLine.MMiss.Value = InterpolationX(turningLine.MMiss.Value, iter.MMiss.Value, turningLine.Niveau.Value, iter.Niveau.Value, newLine.Niveau.Value);
                    newLine.V_Miss.Value = InterpolationX(turningLine.V_Miss.Value, iter.V_Miss.Value, turningLine.Niveau.Value, iter.Niveau.Value, newLine.Niveau.Value);
                    newLine.N_Miss.Value = InterpolationX(turningLine.N_Miss.Value, iter.N_Miss.Value, turningLine.Niveau.Value, iter.Niveau.Value, newLine.Niveau.Value);
                    resultList.Add(newLine);
                }
                resultList.Add(iter);
                turningLine = iter;
            }
            return resultList;
        }

        /// <summary>
        /// Same algorithm on the characteristic moment, interpolating only
        /// ValeurCaracteristiqueEffortTranchant and ValeurCaracteristiqueEffortNormal.
        /// </summary>
        private static List<LigneResultatsELS> AddNullMomentPointSls(IReadOnlyList<LigneResultatsELS> toFilter)
        {
            bool signeF = toFilter[0].ValeurCaracteristiqueMomentFlechissant.Value > 0;
            LigneResultatsELS turningLine = toFilter[0];
            var resultList = new List<LigneResultatsELS>();
            foreach (LigneResultatsELS iter in toFilter)
            {
                bool signePrevF = turningLine.ValeurCaracteristiqueMomentFlechissant.Value > 0;
                signeF = iter.ValeurCaracteristiqueMomentFlechissant.Value > 0;
                if (signePrevF != signeF)
                {
                    var newLine = new LigneResultatsELS();
                    newLine.CopyFrom(turningLine);
                    newLine.ValeurCaracteristiqueMomentFlechissant.Value = 0;
                    newLine.Niveau.Value = InterpolationY(turningLine.ValeurCaracteristiqueMomentFlechissant.Value, iter.ValeurCaracteristiqueMomentFlechissant.Value, turningLine.Niveau.Value, iter.Niveau.Value, 0);
                    newLine.ValeurCaracteristiqueEffortTranchant.Value = InterpolationX(turningLine.ValeurCaracteristiqueEffortTranchant.Value, iter.ValeurCaracteristiqueEffortTranchant.Value, turningLine.Niveau.Value, iter.Niveau.Value, newLine.Niveau.Value);
                    newLine.ValeurCaracteristiqueEffortNormal.Value = InterpolationX(turningLine.ValeurCaracteristiqueEffortNormal.Value, iter.ValeurCaracteristiqueEffortNormal.Value, turningLine.Niveau.Value, iter.Niveau.Value, newLine.Niveau.Value);
                    resultList.Add(newLine);
                }
                resultList.Add(iter);
                turningLine = iter;
            }
            return resultList;
        }

        /// <summary>
        /// Point on the line through (x1, y1) and (x2, y2) at xi; callers pass moments as x and
        /// levels as y, so it yields the level of zero moment.
        /// </summary>
        private static double InterpolationY(double x1, double x2, double y1, double y2, double xi)
        {
            return y1 + (y2 - y1) * (xi - x1) / (x2 - x1);
        }

        /// <summary>
        /// Here y1 and y2 are levels and yi the target level; the result is the value at that
        /// level.
        /// </summary>
        private static double InterpolationX(double x1, double x2, double y1, double y2, double yi)
        {
            // When both lines sit at the same level, the earlier value x1 is returned instead of
            // dividing by zero.
            return y1 == y2 ? x1 : x1 + (x2 - x1) * (yi - y1) / (y2 - y1);
        }

        public static List<LigneResultatsELU> GetFilteredUlsResults(ResultatsELU toFilter)
        {
            if (toFilter == null)
                return null;

            var result = new List<LigneResultatsELU>();

            if (toFilter.LignesResultats.Count == 0)
                return result;
            LigneResultatsELU refLine = toFilter.LignesResultats[0];
            result.Add(refLine);
            foreach (var line in toFilter.LignesResultats)
            {
                if (!AreSame(line, refLine, UlsDataToCompare))
                {
                    result.Add(line);
                    // refLine changes only when a line is kept, so drift accumulates: with PosVert
                    // steps of 5e-7, the line at 1e-6 is kept because the test is strictly less
                    // than 1e-6.
                    refLine = line;
                }
            }

            result = AddNullMomentPointUls(result);
            return result;
        }

        /// <summary>
        /// Two lines count as the same only when every listed column differs by less than 1e-6; an
        /// empty column list makes any two lines the same. ULS lines are passed here too.
        /// </summary>
        static bool AreSame(LigneResultatsELS line1, LigneResultatsELS line2, IEnumerable<LigneResultatsELS.EnumColonnesResultats> dataToCompare)
        {
            bool result = true;
            foreach (LigneResultatsELS.EnumColonnesResultats dataColonne in dataToCompare)
            {
                Data v1 = line1.GetDataColonne(dataColonne);
                Data v2 = line2.GetDataColonne(dataColonne);
                result = result && Math.Abs(v1.Value - v2.Value) < 0.000001;
            }
            return result;
        }
    }
}
