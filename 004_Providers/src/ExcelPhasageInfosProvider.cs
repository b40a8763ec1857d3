/*
 * Reads construction phases and their per-level load results from one or two Excel workbooks
 * opened through NPOI, one for serviceability (SLS) and one for ultimate (ULS) limit states,
 * chosen by PhaseSource.LimitState. The constructor opens the workbooks once. ExtractPhases fills
 * PhaseSource.PhasesRef with one phase per sheet and reports whether levels are depths, and
 * GetResults or GetCircularResults later read the sheet whose name matches a phase. In each sheet,
 * column 0 holds the level, the first numeric row within rows 0 to 14 starts the data, and row 1
 * column 0 names the unit system. GetTorsor and GetCircularTorsor turn one row into scaled forces
 * and moments, and the result readers pair SLS and ULS rows by index, convert depths to levels and
 * sort from highest to lowest.
 */
using CommonServiceLocator;
using Common;
using Common.Exceptions;
using NLog;
using NPOI.SS.UserModel;
using ScageBusinessLibrary.GenericProviders;
using ScageBusinessLibrary.Loads;
using ScageBusinessLibrary.Phasage;
using System;
using System.Collections.Generic;
using System.IO;
using UnitsNet;
using UnitsNet.Units;
using SydeNo.Localisation;
using SydeNo.ModelUtils;

namespace Providers
{
    public class ExcelPhasageInfosProvider : IPhasagesInfosProvider
    {
        /// <summary>
        /// SLS workbook; set only when LimitState is Sls or Sls_Uls, otherwise null.
        /// </summary>
        private readonly IWorkbook _slsWb;
        /// <summary>
        /// ULS workbook; set only when LimitState is Uls or Sls_Uls, and the very same instance as
        /// _slsWb when both states name one file, so sheet index i then points to one sheet for
        /// both states.
        /// </summary>
        private readonly IWorkbook _ulsWb;


        /// <summary>
        /// Opens the workbooks right away, so a missing file fails here rather than in the readers;
        /// FileShare.ReadWrite lets the file stay open for writing in another program while it is
        /// read.
        /// </summary>
        public ExcelPhasageInfosProvider(IPhaseSource phaseSource)
        {
            PhaseSource = phaseSource;


            if (PhaseSource.LimitState == EnumLimitState.Sls_Uls || PhaseSource.LimitState == EnumLimitState.Sls)
            {
                var slsFIs = new FileStream(PhaseSource.ExcelSlsPhaseSourceFile, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite);

                _slsWb = WorkbookFactory.Create(slsFIs);
            }

            if (PhaseSource.LimitState == EnumLimitState.Sls_Uls || PhaseSource.LimitState == EnumLimitState.Uls)
            {
                // With both states and one path the file is opened only once: the ULS reference
                // takes the SLS workbook and the constructor ends, as nothing else follows this
                // block.
                if (PhaseSource.LimitState == EnumLimitState.Sls_Uls &&
                    PhaseSource.ExcelSlsPhaseSourceFile == PhaseSource.ExcelUlsPhaseSourceFile)
                {
                    _ulsWb = _slsWb;
                    return;
                }

                var ulsFIs = new FileStream(PhaseSource.ExcelUlsPhaseSourceFile, FileMode.Open, FileAccess.Read,
                    FileShare.ReadWrite);
                _ulsWb = WorkbookFactory.Create(ulsFIs);
            }
        }


        public IPhaseSource PhaseSource { get; }


        /// <summary>
        /// Workbook that drives sheet lists and level rows: the SLS one whenever SLS is read, else
        /// the ULS one. For a LimitState that is none of Sls, Uls or Sls_Uls, no workbook is opened
        /// and this is null, which GetResults and GetCircularResults check for.
        /// </summary>
        private IWorkbook MainWb =>
            PhaseSource.LimitState == EnumLimitState.Sls_Uls || PhaseSource.LimitState == EnumLimitState.Sls
                ? _slsWb
                : _ulsWb;


        /// <summary>
        /// Excel sources always report a single wall.
        /// </summary>
        public bool IsDoubleWall => false;


        /// <summary>
        /// Rebuilds PhasesRef from the sheet list and decides from the first sheet's levels whether
        /// column 0 holds depths; the result readers later find a sheet by the phase name set here.
        /// </summary>
        public IList<IPhase> ExtractPhases(IPhasage phasage, out bool isDepth)
        {
            ISheet slsSheet = null;
            ISheet ulsSheet = null;
            // Clearing first keeps a repeated call from adding the same phases twice.
            PhaseSource.PhasesRef.Clear();
            // Both workbooks must have the same number of sheets, since SLS and ULS sheets are
            // paired by position, and at least one sheet must exist; otherwise WrongInformations
            // is thrown before any phase is added.
            if ((PhaseSource.LimitState == EnumLimitState.Sls_Uls && (_slsWb.NumberOfSheets != _ulsWb.NumberOfSheets)) ||
                MainWb.NumberOfSheets == 0)
            {
                throw new
                    FileProviderException(FileProviderExceptionType.WrongInformations);
            }


            // One phase per sheet, in sheet order.
            for (var i = 0; i < MainWb.NumberOfSheets; i++)
            {
                if (PhaseSource.LimitState == EnumLimitState.Sls_Uls || PhaseSource.LimitState == EnumLimitState.Sls)
                    slsSheet = _slsWb.GetSheetAt(i);
                if (PhaseSource.LimitState == EnumLimitState.Sls_Uls || PhaseSource.LimitState == EnumLimitState.Uls)
                    ulsSheet = _ulsWb.GetSheetAt(i);
                // CheckSheetsSynchro needs both sheets, so it runs only with both states; a
                // mismatch aborts extraction with WrongInformations.
                if (PhaseSource.LimitState == EnumLimitState.Sls_Uls && !CheckSheetsSynchro(slsSheet, ulsSheet))
                {
                    throw new
                        FileProviderException(FileProviderExceptionType.WrongInformations);
                }

                // The phase name comes from the SLS sheet whenever SLS is read; with both states
                // the two sheets sit at the same index.
                var thisSheet = PhaseSource.LimitState == EnumLimitState.Sls_Uls ||
                                PhaseSource.LimitState == EnumLimitState.Sls
                    ? slsSheet
                    : ulsSheet;

                // Phases come from the service locator, so the registered IPhase implementation is
                // used; the id ties each phase to this source, e.g. source number 3 gives EX3, and
                // Number is 1-based, so the second sheet becomes phase 2.
                var thisPhase = ServiceLocator.Current.GetInstance<IPhase>();
                thisPhase.PhaseSourceId = $"EX{PhaseSource.Number}";
                thisPhase.Name = thisSheet.SheetName;
                thisPhase.Number = i + 1;
                PhaseSource.PhasesRef.Add(thisPhase);
            }

            // Depth detection reads only the first sheet of MainWb and its answer applies to all
            // phases.
            var mainSheet = MainWb.GetSheetAt(0);

            // Skips header rows until column 0 parses as a number; rows 0 to 14 are tried and
            // reaching 15 means none did. A null row or cell counts as non-numeric through the ?.
            // chain.
            var nLevel = 0;
            while (mainSheet.GetRow(nLevel)?.GetCell(0) == null
                   || !mainSheet.GetRow(nLevel).GetCell(0).ToString().TryParse(out double nValue))
            {
                nLevel++;
                if (nLevel == 15) break;
            }

            if (nLevel == 15)
            {
                // Problème, on n'a pas réussi à extraire les niveaux

                throw new FileProviderException(FileProviderExceptionType.WrongInformations);
            }


            // Levels are read from three consecutive rows starting at the first numeric one; if
            // any of them is missing or not a number the sheet has too few levels and
            // MissingLevels is thrown.
            if (mainSheet.GetRow(nLevel)?.GetCell(0) == null ||
                !mainSheet.GetRow(nLevel).GetCell(0).ToString().TryParse(out double value1))
            {
                throw new FileProviderException(FileProviderExceptionType.MissingLevels);
            }

            if (mainSheet.GetRow(nLevel + 1)?.GetCell(0) == null ||
                !mainSheet.GetRow(nLevel + 1).GetCell(0).ToString().TryParse(out double value2))
            {
                throw new FileProviderException(FileProviderExceptionType.MissingLevels);
            }

            if (mainSheet.GetRow(nLevel + 2)?.GetCell(0) == null ||
                !mainSheet.GetRow(nLevel + 2).GetCell(0).ToString().TryParse(out double value3))
            {
                throw new FileProviderException(FileProviderExceptionType.MissingLevels);
            }

            // Values that increase at any step across the first three rows are taken as depths;
            // otherwise they are taken as elevations. For example, 0, 2, 4 gives isDepth true, and
            // 10, 8, 6 gives false. Depths need ExcelRefLevel to be converted later, so a reference
            // not set (null) is refused here.
            if (value1 < value2 || value2 < value3)
            {
                isDepth = true;
                if (PhaseSource.ExcelRefLevel == null)
                {
                    throw new FileProviderException(FileProviderExceptionType.MissingExcelRefLevels);
                }
            }
            else
                isDepth = false;

            // Returns the list just filled through PhaseSource.PhasesRef.
            return PhaseSource.PhasesRef;
        }

        /// <summary>
        /// Tells whether an SLS and a ULS sheet describe the same levels: row 1 column 0 must be
        /// non-empty and identical in both, and from the first numeric row of the SLS sheet down to
        /// its first absent or empty first cell, each ULS first cell must hold the same text.
        /// </summary>
        private bool CheckSheetsSynchro(ISheet slsSheet, ISheet ulsSheet)
        {
            var line = 0;
            if (slsSheet.GetRow(1)?.GetCell(0) == null
                || string.IsNullOrEmpty(slsSheet.GetRow(1)?.GetCell(0).ToString())
                || ulsSheet.GetRow(1)?.GetCell(0) == null
                || string.IsNullOrEmpty(ulsSheet.GetRow(1)?.GetCell(0).ToString())
                || slsSheet.GetRow(1).GetCell(0).ToString() != ulsSheet.GetRow(1)?.GetCell(0).ToString())
            {
                return false;
            }


            // On atteint le premier niveau
            while (!(slsSheet.GetRow(line)?.GetCell(0) != null
                     && slsSheet.GetRow(line).GetCell(0).ToString().TryParse(out double _)
                     || line >= 15))
            {
                line++;
            }

            if (line == 15) return false; // On n'a pas trouvé le premier niveau, problème de format

            // Walks down the SLS column only; rows the ULS sheet has past the end of the SLS
            // column are not compared.
            while (slsSheet.GetRow(line)?.GetCell(0) != null
                   && !string.IsNullOrEmpty(slsSheet.GetRow(line)?.GetCell(0).ToString()))
            {
                if (ulsSheet.GetRow(line)?.GetCell(0) == null
                    || string.IsNullOrEmpty(ulsSheet.GetRow(line)?.GetCell(0).ToString())
                    || ulsSheet.GetRow(line)?.GetCell(0).ToString() != slsSheet.GetRow(line)?.GetCell(0).ToString())
                {
                    return false;
                }

                line++;
            }


            return true;
        }

        /// <summary>
        /// Reads the sheet named like the phase into circular load sections, one per level row,
        /// scaled by lengthMultiplicator. Every failure returns an empty list with a localized
        /// message in error and limitState None; success returns an empty error and the source's
        /// LimitState.
        /// </summary>
        public IList<ICircularLoadsSection> GetCircularResults(IPhase phase, Length lengthMultiplicator,
            Length maxStep, out string error, out EnumLimitState limitState)
        {
            ISheet slsSheet = null;
            ISheet ulsSheet = null;
            // Set first so each success path reports the source's state; each failure path
            // overrides it with None.
            limitState = PhaseSource.LimitState;
            if (MainWb == null)
            {
                error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"), phase.Name);
                limitState = EnumLimitState.None;
                return new List<ICircularLoadsSection>();
            }

            // Linear search by sheet name; j ends equal to the sheet count when no sheet matches.
            var j = 0;
            for (; j < MainWb.NumberOfSheets; j++)
            {
                if (MainWb.GetSheetAt(j).SheetName == phase.Name) break;
            }

            if (j == MainWb.NumberOfSheets)
            {
                error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"), phase.Name);
                limitState = EnumLimitState.None;
                return new List<ICircularLoadsSection>();
            }

            // Both sheets are taken at index j, so SLS and ULS sheets are paired by position, as
            // ExtractPhases checked.
            if (PhaseSource.LimitState == EnumLimitState.Sls_Uls || PhaseSource.LimitState == EnumLimitState.Sls)
            {
                slsSheet = _slsWb.GetSheetAt(j);
            }

            if (PhaseSource.LimitState == EnumLimitState.Sls_Uls || PhaseSource.LimitState == EnumLimitState.Uls)
                ulsSheet = _ulsWb.GetSheetAt(j);

            var thisSheet = PhaseSource.LimitState == EnumLimitState.Sls_Uls ||
                            PhaseSource.LimitState == EnumLimitState.Sls
                ? slsSheet
                : ulsSheet;

            // Row 1 column 0 holds the unit marker: "ft" in any letter case means foot-pound
            // units, any other text means metric. This cell must exist on the sheet read.
            var unitSystem = thisSheet.GetRow(1).GetCell(0).ToString().ToLower() == "ft"
                ? EnumUnitSystem.Imperial
                : EnumUnitSystem.Metric;
            // The multiplier becomes a plain number in the sheet's own length unit, e.g. a
            // lengthMultiplicator of 2 m gives 2 for a metric sheet and about 6.56 for a foot
            // sheet; each load value in a row is multiplied by it.
            var multiplicator = unitSystem == EnumUnitSystem.Metric
                ? lengthMultiplicator.Meters
                : lengthMultiplicator.Feet;

            // Finds the first numeric level row within rows 0 to 14, as ExtractPhases does;
            // finding none rejects the phase.
            var nLevel = 0;
            while (!(thisSheet.GetRow(nLevel)?.GetCell(0) != null
                     && thisSheet.GetRow(nLevel).GetCell(0).ToString().TryParse(out double _)
                     || nLevel >= 15))
            {
                nLevel++;
            }

            if (nLevel == 15)
            {
                error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"), phase.Name);
                limitState = EnumLimitState.None;
                return new List<ICircularLoadsSection>();
            }

            var localsections = new List<ICircularLoadsSection>();
            // One section per row until the first row whose first cell is absent in the driving
            // sheet.
            while (thisSheet.GetRow(nLevel)?.GetCell(0) != null)
            {
                // Each row gives an SLS and a ULS torsor; for a state that is not read, a new
                // CircularTorsor is used instead.
                ICircularTorsor sls = slsSheet != null ? GetCircularTorsor(slsSheet.GetRow(nLevel), unitSystem, multiplicator) : new CircularTorsor();
                ICircularTorsor uls = ulsSheet != null ? GetCircularTorsor(ulsSheet.GetRow(nLevel), unitSystem, multiplicator) : new CircularTorsor();
                var ls = new CircularLoadsSection() { UlsTorsor = uls, SlsTorsor = sls};

                // With both states, the level must exist in the ULS sheet and equal the SLS level
                // exactly; a mismatch, or a cell NPOI cannot read as a number, rejects the whole
                // phase.
                if (PhaseSource.LimitState == EnumLimitState.Sls_Uls)
                {
                    if (slsSheet.GetRow(nLevel)?.GetCell(0) != null)
                        try
                        {
                            if (ulsSheet.GetRow(nLevel)?.GetCell(0) == null)
                            {
                                error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"),
                                    phase.Name);
                                limitState = EnumLimitState.None;
                                return new List<ICircularLoadsSection>();
                            }

                            // NumericCellValue is read directly rather than parsed from text; a
                            // text cell throws and lands in the catch below.
                            var value1 = slsSheet.GetRow(nLevel).GetCell(0).NumericCellValue;
                            var value2 = ulsSheet.GetRow(nLevel).GetCell(0).NumericCellValue;
                            if (value2 != value1)
                            {
                                error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"),
                                    phase.Name);
                                limitState = EnumLimitState.None;
                                return new List<ICircularLoadsSection>();
                            }

                            // Levels are stored as lengths in the sheet's unit and are not scaled
                            // by the multiplier.
                            ls.Level = unitSystem == EnumUnitSystem.Metric
                                ? Length.FromMeters(value1)
                                : Length.FromFeet(value1);
                        }
                        catch (Exception e)
                        {
                            error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"),
                                phase.Name);
                            limitState = EnumLimitState.None;
                            return new List<ICircularLoadsSection>();
                        }
                    else
                    {
                        ls.Level = Length.Zero;
                    }
                }
                else
                {
                    // A level cell that is not numeric rejects the whole phase, as with both states.
                    try
                    {
                        var value1 = thisSheet.GetRow(nLevel).GetCell(0).NumericCellValue;
                        ls.Level = unitSystem == EnumUnitSystem.Metric
                            ? Length.FromMeters(value1)
                            : Length.FromFeet(value1);
                    }
                    catch (Exception)
                    {
                        error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"), phase.Name);
                        limitState = EnumLimitState.None;
                        return new List<ICircularLoadsSection>();
                    }
                }


                localsections.Add(ls);

                nLevel++;
            }

            // The complete list, still in sheet order, goes to
            // LoadsSectionsHelpers.InterpolateEmptyTorsors before any level is converted or
            // reordered.
            LoadsSectionsHelpers.InterpolateEmptyTorsors(localsections);

            // Levels are treated as depths only when more than three sections exist and the first
            // three rise at any step; with three or fewer sections no conversion happens, unlike
            // ExtractPhases, which decides from three rows.
            if (localsections.Count > 3)
            {
                if (localsections[0].Level < localsections[1].Level ||
                    localsections[1].Level < localsections[2].Level)
                {
                    // On a deux immégalités csq : l'abscisse est PhaseSource.ExcelRefLevel - lévelLu

                    // Si la propriété n'a pas été setté, on préviens
                    if (PhaseSource.ExcelRefLevel == null)
                    {
                        error = LocalizationProvider.Get("ExcelRefLevelShouldBeProvided");
                        limitState = EnumLimitState.None;
                        return new List<ICircularLoadsSection>();
                    }

                    // Each depth becomes ExcelRefLevel minus depth; e.g. a reference of 100 m and
                    // depths 0, 2, 4, 6 give levels 100, 98, 96, 94.
                    localsections.ForEach(x => x.Level = PhaseSource.ExcelRefLevel.Value - x.Level);
                }
            }

            // Sorts from highest level to lowest, so after conversion the shallowest section comes
            // first; e.g. levels 94, 100, 98 end as 100, 98, 94.
            localsections.Sort((x, y) => y.Level.CompareTo(x.Level));
             


            // Success is signalled by an empty error string.
            error = "";
            return localsections;
        }


        /// <summary>
        /// Same flow as GetCircularResults, but builds plain torsors and LoadsSection objects;
        /// sheet lookup, unit detection, multiplier handling, level pairing, depth conversion and
        /// sorting work the same way.
        /// </summary>
        public IList<ILoadsSection> GetResults(IPhase phase, Length multiplicator, out string error,
            out EnumLimitState limitState)
        {
            ISheet slsSheet = null;
            ISheet ulsSheet = null;
            limitState = PhaseSource.LimitState;
            if (MainWb == null)
            {
                error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"), phase.Name);
                limitState = EnumLimitState.None;
                return new List<ILoadsSection>();
            }

            var j = 0;
            for (; j < MainWb.NumberOfSheets; j++)
            {
                if (MainWb.GetSheetAt(j).SheetName == phase.Name) break;
            }

            if (j == MainWb.NumberOfSheets)
            {
                error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"), phase.Name);
                limitState = EnumLimitState.None;
                return new List<ILoadsSection>();
            }

            if (PhaseSource.LimitState == EnumLimitState.Sls_Uls || PhaseSource.LimitState == EnumLimitState.Sls)
            {
                slsSheet = _slsWb.GetSheetAt(j);
            }

            if (PhaseSource.LimitState == EnumLimitState.Sls_Uls || PhaseSource.LimitState == EnumLimitState.Uls)
                ulsSheet = _ulsWb.GetSheetAt(j);

            var thisSheet = PhaseSource.LimitState == EnumLimitState.Sls_Uls ||
                            PhaseSource.LimitState == EnumLimitState.Sls
                ? slsSheet
                : ulsSheet;

            var unitSystem = thisSheet.GetRow(1).GetCell(0).ToString().ToLower() == "ft"
                ? EnumUnitSystem.Imperial
                : EnumUnitSystem.Metric;
            // As in GetCircularResults, the multiplier is expressed in the sheet's length unit:
            // meters for metric sheets, feet for "ft" sheets.
            var multiplicator2 = unitSystem == EnumUnitSystem.Metric
                ? multiplicator.Meters
                : multiplicator.Feet;

            var nLevel = 0;
            while (!(thisSheet.GetRow(nLevel)?.GetCell(0) != null
                     && thisSheet.GetRow(nLevel).GetCell(0).ToString().TryParse(out double _)
                     || nLevel >= 15))
            {
                nLevel++;
            }

            if (nLevel == 15)
            {
                error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"), phase.Name);
                limitState = EnumLimitState.None;
                return new List<ILoadsSection>();
            }

            var localsections = new List<ILoadsSection>();
            while (thisSheet.GetRow(nLevel)?.GetCell(0) != null)
            {
                // GetTorsor reads moment, shear and normal force from this row; for a state that
                // is not read a new Torsor is used.
                ITorsor sls = slsSheet != null ? GetTorsor(slsSheet.GetRow(nLevel), unitSystem, multiplicator2) : new Torsor();
                ITorsor uls = ulsSheet != null ? GetTorsor(ulsSheet.GetRow(nLevel), unitSystem, multiplicator2) : new Torsor();
                var ls = new LoadsSection(uls, sls);

                // With both states, a missing ULS level or one not exactly equal to the SLS level
                // rejects the phase with an empty list.
                if (PhaseSource.LimitState == EnumLimitState.Sls_Uls)
                {
                    if (slsSheet.GetRow(nLevel)?.GetCell(0) != null)
                        try
                        {
                            if (ulsSheet.GetRow(nLevel)?.GetCell(0) == null)
                            {
                                error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"),
                                    phase.Name);
                                limitState = EnumLimitState.None;
                                return new List<ILoadsSection>();
                            }

                            var value1 = slsSheet.GetRow(nLevel).GetCell(0).NumericCellValue;
                            var value2 = ulsSheet.GetRow(nLevel).GetCell(0).NumericCellValue;
                            if (value2 != value1)
                            {
                                error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"),
                                    phase.Name);
                                limitState = EnumLimitState.None;
                                return new List<ILoadsSection>();
                            }

                            ls.Level = unitSystem == EnumUnitSystem.Metric
                                ? Length.FromMeters(value1)
                                : Length.FromFeet(value1);
                        }
                        catch (Exception e)
                        {
                            error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"),
                                phase.Name);
                            limitState = EnumLimitState.None;
                            return new List<ILoadsSection>();
                        }
                    else
                    {
                        ls.Level = Length.Zero;
                    }
                }
                else
                {
                    // A level cell that is not numeric rejects the whole phase, as with both states.
                    try
                    {
                        var value1 = thisSheet.GetRow(nLevel).GetCell(0).NumericCellValue;
                        ls.Level = unitSystem == EnumUnitSystem.Metric
                            ? Length.FromMeters(value1)
                            : Length.FromFeet(value1);
                    }
                    catch (Exception)
                    {
                        error = string.Format(LocalizationProvider.Get("ProblemReadingExcelFilePhase"), phase.Name);
                        limitState = EnumLimitState.None;
                        return new List<ILoadsSection>();
                    }
                }


                localsections.Add(ls);

                nLevel++;
            }

            LoadsSectionsHelpers.InterpolateEmptyTorsors(localsections);

            // Same depth rule as GetCircularResults: at least four sections whose first three
            // levels rise at any step.
            if (localsections.Count > 3)
            {
                if (localsections[0].Level < localsections[1].Level ||
                    localsections[1].Level < localsections[2].Level)
                {
                    // On a deux immégalités csq : l'abscisse est PhaseSource.ExcelRefLevel - lévelLu

                    // Si la propriété n'a pas été setté, on préviens
                    if (PhaseSource.ExcelRefLevel == null)
                    {
                        error = LocalizationProvider.Get("ExcelRefLevelShouldBeProvided");
                        limitState = EnumLimitState.None;
                        return new List<ILoadsSection>();
                    }

                    // e.g. a reference of 50 ft and depths 0, 5, 10, 15 become levels 50, 45, 40,
                    // 35 ft.
                    localsections.ForEach(x => x.Level = PhaseSource.ExcelRefLevel.Value - x.Level);
                }
            }

            // Highest level first, matching the order of GetCircularResults.
            localsections.Sort((x, y) => y.Level.CompareTo(x.Level));


            error = "";
            return localsections;
        }

        /// <summary>
        /// Builds a circular torsor from one row: column 2 Mx, 3 My, 4 Vx, 5 Vy, 7 N, each
        /// multiplied by the multiplier and built in kN and kN·m for metric sheets or kips and
        /// kip-feet otherwise. A null row, missing cell or value NPOI cannot read as a number gives
        /// zero for that component, so one bad cell never aborts the row.
        /// </summary>
        private ICircularTorsor GetCircularTorsor(IRow row, EnumUnitSystem unitSystem, double multiplicator)
        {
            double value1;

            var torsor = new CircularTorsor();


            // Moment principal

            if ((row?.GetCell(2) != null))
                try
                {
                    value1 = row.GetCell(2).NumericCellValue;
                    // Signed moments are split: a negative value goes to MxNeg and keeps its sign,
                    // a positive one to MxPos, and the other side is zero; e.g. -40 with
                    // multiplier 2 gives MxNeg = -80 kN·m and MxPos = 0.
                    if (value1 < 0)
                    {
                        torsor.MxNeg = unitSystem == EnumUnitSystem.Metric
                            ? Torque.FromKilonewtonMeters(value1 * multiplicator)
                            : Torque.FromKilopoundForceFeet(value1 * multiplicator);
                        torsor.MxPos = Torque.Zero;
                    }
                    else if (value1 > 0)
                    {
                        torsor.MxPos = unitSystem == EnumUnitSystem.Metric
                            ? Torque.FromKilonewtonMeters(value1 * multiplicator)
                            : Torque.FromKilopoundForceFeet(value1 * multiplicator);
                        torsor.MxNeg = Torque.Zero;
                    }
                    else
                    {
                        torsor.MxPos = Torque.Zero;
                        torsor.MxNeg = Torque.Zero;
                    }
                }
                catch (Exception)
                {
                    torsor.MxPos = Torque.Zero;
                    torsor.MxNeg = Torque.Zero;
                }
            else
            {
                torsor.MxPos = Torque.Zero;
                torsor.MxNeg = Torque.Zero;
            }


            // Moment princ oppose

            if ((row?.GetCell(3) != null))
                try
                {
                    value1 = row.GetCell(3).NumericCellValue;
                    // Same sign split as Mx, applied to the moment in column 3.
                    if (value1 < 0)
                    {
                        torsor.MyNeg = unitSystem == EnumUnitSystem.Metric
                            ? Torque.FromKilonewtonMeters(value1 * multiplicator)
                            : Torque.FromKilopoundForceFeet(value1 * multiplicator);
                        torsor.MyPos = Torque.Zero;
                    }
                    else if (value1 > 0)
                    {
                        torsor.MyPos = unitSystem == EnumUnitSystem.Metric
                            ? Torque.FromKilonewtonMeters(value1 * multiplicator)
                            : Torque.FromKilopoundForceFeet(value1 * multiplicator);
                        torsor.MyNeg = Torque.Zero;
                    }
                    else
                    {
                        torsor.MyPos = Torque.Zero;
                        torsor.MyNeg = Torque.Zero;
                    }
                }
                catch (Exception)
                {
                    torsor.MyPos = Torque.Zero;
                    torsor.MyNeg = Torque.Zero;
                }
            else
            {
                torsor.MyPos = Torque.Zero;
                torsor.MyNeg = Torque.Zero;
            }


            // Effort Tranchant

            if ((row?.GetCell(4) != null))
                try
                {
                    value1 = row.GetCell(4).NumericCellValue;
                    // In foot-pound sheets, forces are built in kips and moments in
                    // kilopound-force feet.
                    torsor.Vx = unitSystem == EnumUnitSystem.Metric
                        ? Force.FromKilonewtons(value1 * multiplicator)
                        : Force.FromKilopoundsForce(value1 * multiplicator);
                }
                catch (Exception e)
                {
                    torsor.Vx = Force.Zero;
                }
            else
            {
                torsor.Vx = Force.Zero;
            }


            // Effort Tranchant oppose

            if ((row?.GetCell(5) != null))
                try
                {
                    // Column 5 holds the second shear; column 6 is not read.
                    value1 = row.GetCell(5).NumericCellValue;
                    torsor.Vy = unitSystem == EnumUnitSystem.Metric
                        ? Force.FromKilonewtons(value1 * multiplicator)
                        : Force.FromKilopoundsForce(value1 * multiplicator);
                }
                catch (Exception e)
                {
                    torsor.Vy = Force.Zero;
                }
            else
            {
                torsor.Vy = Force.Zero;
            }


            // Effort Normal

            if ((row?.GetCell(7) != null))
                try
                {
                    // Column 7 holds the normal force in both torsor builders.
                    value1 = row.GetCell(7).NumericCellValue;
                    torsor.N = unitSystem == EnumUnitSystem.Metric
                        ? Force.FromKilonewtons(value1 * multiplicator)
                        : Force.FromKilopoundsForce(value1 * multiplicator);
                }
                catch (Exception e)
                {
                    torsor.N = Force.Zero;
                }
            else
            {
                torsor.N = Force.Zero;
            }

            return torsor;
        }


        /// <summary>
        /// Plain torsor from one row: column 2 moment split by sign into MPos and MNeg, column 3
        /// shear V, column 7 normal force N, with the same scaling, units and zero fallbacks as
        /// GetCircularTorsor.
        /// </summary>
        private ITorsor GetTorsor(IRow row, EnumUnitSystem unitSystem, double multiplicator)
        {
            double value1;

            var torsor = new Torsor();


            //  Moment

            if ((row?.GetCell(2) != null))
                try
                {
                    value1 = row.GetCell(2).NumericCellValue;
                    // e.g. 25 with multiplier 1 on a foot sheet gives MPos = 25 kip-ft and MNeg =
                    // 0; exactly 0 leaves both sides zero.
                    if (value1 < 0)
                    {
                        torsor.MNeg = unitSystem == EnumUnitSystem.Metric
                            ? Torque.FromKilonewtonMeters(value1 * multiplicator)
                            : Torque.FromKilopoundForceFeet(value1 * multiplicator);
                        torsor.MPos = Torque.Zero;
                    }
                    else if (value1 > 0)
                    {
                        torsor.MPos = unitSystem == EnumUnitSystem.Metric
                            ? Torque.FromKilonewtonMeters(value1 * multiplicator)
                            : Torque.FromKilopoundForceFeet(value1 * multiplicator);
                        torsor.MNeg = Torque.Zero;
                    }
                    else
                    {
                        torsor.MNeg = Torque.Zero;
                        torsor.MPos = Torque.Zero;
                    }
                }
                catch (Exception)
                {
                    torsor.MNeg = Torque.Zero;
                    torsor.MPos = Torque.Zero;
                }
            else
            {
                torsor.MNeg = Torque.Zero;
                torsor.MPos = Torque.Zero;
            }


            // Effort Tranchant

            if ((row?.GetCell(3) != null))
                try
                {
                    value1 = row.GetCell(3).NumericCellValue;
                    // Shear is not split by sign; a negative value stays negative in V.
                    torsor.V = unitSystem == EnumUnitSystem.Metric
                        ? Force.FromKilonewtons(value1 * multiplicator)
                        : Force.FromKilopoundsForce(value1 * multiplicator);
                }
                catch (Exception e)
                {
                    torsor.V = Force.Zero;
                }
            else
            {
                torsor.V = Force.Zero;
            }


            // Effort Normal

            if ((row?.GetCell(7) != null))
                try
                {
                    value1 = row.GetCell(7).NumericCellValue;
                    torsor.N = unitSystem == EnumUnitSystem.Metric
                        ? Force.FromKilonewtons(value1 * multiplicator)
                        : Force.FromKilopoundsForce(value1 * multiplicator);
                }
                catch (Exception e)
                {
                    torsor.N = Force.Zero;
                }
            else
            {
                torsor.N = Force.Zero;
            }

            // Each component has a value on return, zero where the row gave none.
            return torsor;
        }
    }
}
