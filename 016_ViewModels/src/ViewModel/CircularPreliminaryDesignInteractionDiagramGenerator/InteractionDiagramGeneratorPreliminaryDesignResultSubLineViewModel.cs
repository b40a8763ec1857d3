using System;

using ScageBusinessLibrary;
using ScageBusinessLibrary.Results.Circular;
using SydeNo.ViewModels;
using SydeNo.ModelUtils;
using Providers.DataFormater;

namespace ViewModels.ViewModel.CircularPreliminaryDesignInteractionDiagramGenerator
{
    public class InteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel : UndoableDataVm<IScageFile>, IInteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel
    {
        public InteractionDiagramGeneratorPreliminaryDesignResultSubLineViewModel(IScageFile context, ICircularPreliminaryDesignSteelRatioAnalysisResults subLine)
            : base(context)
        {
            this.SubLine = subLine;
        }

        #region Métodos e Propriedades Públicas

        /// <summary>
        /// Read from the project on every access, so a change of unit system shows up here without
        /// keeping a copy.
        /// </summary>
        public EnumUnitSystem UnitSystem => _context.ProjectInfos.UnitSystem;

        public ICircularPreliminaryDesignSteelRatioAnalysisResults SubLine { get; }

        /// <summary>
        /// A missing SubLine yields NaN, and Math.Round keeps NaN, so the formatter receives NaN
        /// instead of throwing; a ratio of 0.012345 is scaled to a percentage and rounded to 1.23 before formatting.
        /// </summary>
        public string SteelRatio => DataFormatter.Getter(Math.Round((SubLine?.SteelRatio ?? double.NaN) * 100, 2));

        #endregion

        #region Métodos e Propriedades Privadas

        #endregion
    }
}
