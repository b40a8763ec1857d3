/*
 * Declares three imports of circular preliminary design torsors from a file: a general one, one
 * for ULS and one for SLS. Each returns any error text through an out string and can optionally
 * report progress.
 */
using System;
using System.Collections.Generic;
using ScageBusinessLibrary.Loads;

namespace Providers.Excel
{
    public interface IExcelPreliminaryDesignTorsorProvider
    {
        List<ICircularTorsorPreliminaryDesign> ImportTorsors(string fileName, out string error, IProgress<double> progress = null);
        List<ICircularTorsorPreliminaryDesign> ImportTorsorsUls(string fileName, out string error, IProgress<double> progress = null);
        List<ICircularTorsorPreliminaryDesign> ImportTorsorsSls(string fileName, out string error, IProgress<double> progress = null);
    }
}
