/*
 * Declares an export that writes circular preliminary design pile results to a named file in the
 * chosen unit system.
 */
using System.Collections.Generic;
using ScageBusinessLibrary.Results.Circular;
using SydeNo.ModelUtils;

namespace Providers.Excel
{
    public interface IExcelPreliminaryDesignSynthesisTableProvider
    {
        void Export(string fileName, List<ICircularPreliminaryDesignPileAnalysisResults> results, EnumUnitSystem unitSystem);
    }
}
