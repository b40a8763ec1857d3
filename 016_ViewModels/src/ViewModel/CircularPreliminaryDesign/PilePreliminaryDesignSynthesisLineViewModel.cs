/*
 * Presents one pile's preliminary-design result as display strings for a synthesis table row. Each
 * text column formats a field of the result line using the project's unit system, or shows "-"
 * when the line reports no solution.
 */
using Providers.DataFormater;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Circular;
using System.Globalization;
using SydeNo.ModelUtils;
using SydeNo.ViewModels;

namespace ViewModels.ViewModel.CircularPreliminaryDesign
{
    public class PilePreliminaryDesignSynthesisLineViewModel
         : UndoableDataVm<IScageFile>, IPilePreliminaryDesignSynthesisLineViewModel
    {
        public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

        /// <summary>
        /// Set once in the constructor; every text column derives from it.
        /// </summary>
        public ICircularPreliminaryDesignPileAnalysisResults Line { get; }

        public string? PileName => Line?.PileName;
        /// <summary>
        /// Formatted as a millimetre length in the project's unit system, or "-" when there is no
        /// solution.
        /// </summary>
        public string? Diameter => IsThereASolution ?
            (Line is null ? null : DataFormatter.Formater(Line.MinimumDiameter, EnumDataFormat.MilimeterLength)
            .Get(_context.ProjectInfos.UnitSystem)) : "-";
        /// <summary>
        /// Shown in square centimetres with one decimal, or "-" without a solution.
        /// </summary>
        public string? LongitudinalSteelSection => IsThereASolution ?
            (Line is null ? null : DataFormatter.Formater(Line.LongitudinalMinimumSteelSection, EnumDataFormat.SquareCentimeterArea)
            .Get(_context.ProjectInfos.UnitSystem, "{0:0.0}")) : "-";
        /// <summary>
        /// The stored ratio is multiplied by 100 for display, so 0.0125 becomes "1.25" in the
        /// current culture.
        /// </summary>
        public string? LongitudinalSteelRatio => IsThereASolution ?
            ((Line?.LongitudinalMinimumSteelRatio ?? double.NaN) * 100).ToString("0.00", CultureInfo.CurrentCulture) : "-";
        public string? TransversalSteelSection => IsThereASolution ?
            (Line is null ? null : DataFormatter.Formater(Line.TransversalSteelSection, EnumDataFormat.SquareCentimeterArea)
            .Get(_context.ProjectInfos.UnitSystem, "{0:0.0}")) : "-";

        /// <summary>
        /// False for a null line, so every text column then shows "-".
        /// </summary>
        public bool IsThereASolution => Line != null && Line.IsThereASolution;

        public PilePreliminaryDesignSynthesisLineViewModel(IScageFile context, ICircularPreliminaryDesignPileAnalysisResults line)
            : base(context)
        {
            Line = line;
        }
    }
}
