/*
 * Maps each phase source to a provider able to read its loads. Krea is chosen when its result file
 * exists, Excel when the files for its limit state are spreadsheets, and Foxta by type alone.
 * Failures are logged instead of thrown, and null stands for "no provider".
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommonServiceLocator;
using ScageBusinessLibrary.GenericProviders;
using ScageBusinessLibrary.Phasage;
using SydeNo.Logging;

namespace Providers
{
    public static class PhasageInfosProvider
    {
        public static List<IPhasagesInfosProvider> GetProviders(List<IPhaseSource> phaseSources)
        {
            List<IPhasagesInfosProvider> loadsinfoProviders = new List<IPhasagesInfosProvider>();
            // Each source adds exactly one entry, nulls included, so index i of the result belongs
            // to source i.
            foreach (var phaseSource in phaseSources)
            {
                loadsinfoProviders.Add(GetProvider(phaseSource));
            }
            return loadsinfoProviders;
        }

        public static IPhasagesInfosProvider GetProvider(IPhaseSource phaseSource)
        {
            try
            {
                // Krea results are read only when the matching result file
                // (last letter of the phase file replaced by "R") exists.
                if (phaseSource.PhaseSourceType == EnumPhaseSourceType.Krea
                    && phaseSource.KreaPhaseSourceFile.Length > 0
                    && File.Exists(phaseSource.KreaPhaseSourceFile.Substring(0, phaseSource.KreaPhaseSourceFile.Length - 1) + "R"))
                {
                    // Example: a phase file "wall.k5p" requires "wall.k5R" to exist. Krea is
                    // tested first, so an existing result file wins over the other branches.
                    return new KreaPhasageInfosProvider(phaseSource);
                }
                else if (CheckIfExcelProvider(phaseSource))
                {
                    return new ExcelPhasageInfosProvider(phaseSource);
                }
                else if (phaseSource.PhaseSourceType == EnumPhaseSourceType.Foxta)
                {
                    return new FoxtaPhasageInfosProvider(phaseSource);
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by a provider constructor, is logged, and
                // null is returned.
                ServiceLocator.Current.GetInstance<ILoggerService>().Error(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Both checks are case-insensitive on ".xls" or ".xlsx". Sls needs only the SLS file, Uls
        /// only the ULS file, and Sls_Uls needs both. Example: Sls_Uls with "a.xlsx" and "b.csv"
        /// returns false.
        /// </summary>
        private static bool CheckIfExcelProvider(IPhaseSource phaseSource)
        {
            if (phaseSource.PhaseSourceType != EnumPhaseSourceType.Excel)
                return false;

            var isSls = phaseSource.ExcelSlsPhaseSourceFile.ToLowerInvariant().EndsWith(".xls") || phaseSource.ExcelSlsPhaseSourceFile.ToLowerInvariant().EndsWith(".xlsx");
            if (phaseSource.LimitState == EnumLimitState.Sls && isSls) return true;

            var isUls = phaseSource.ExcelUlsPhaseSourceFile.ToLowerInvariant().EndsWith(".xls") || phaseSource.ExcelUlsPhaseSourceFile.ToLowerInvariant().EndsWith(".xlsx");
            if (phaseSource.LimitState == EnumLimitState.Uls && isUls) return true;

            if (phaseSource.LimitState == EnumLimitState.Sls_Uls && isSls && isUls) return true;

            return false;
        }
    }
}
