/*
 * Gives the shared partial-factor editor the partial factor dictionary of the calculator's wall
 * material. Its lines are built as calculator line view models, so their notifications become
 * calculator data-changed messages.
 */
using System;
using System.Collections.Generic;

using ScageBusinessLibrary;
using ScageBusinessLibrary.CalcParameters;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
	public class PartialFactorCalculatorViewModel : PartialFactorViewModel, IPartialFactorCalculatorViewModel
	{
		public PartialFactorCalculatorViewModel(IScageFile scageFile) : base(scageFile)
		{
		}

		protected override IDictionary<Enum, IPartialFactorSet> PartialFactorsDict => _context.ReinforcedConcreteCalculator.WallMaterial.PartialFactors;

		/// <summary>
		/// Takes a dictionary key and its factor set, and passes the key through unchanged as the
		/// line's identifier.
		/// </summary>
		protected override IPartialFactorLineViewModel CreateLine(Enum indentifier, IPartialFactorSet partialFactors)
			=> new PartialFactorLineCalculatorViewModel(indentifier, partialFactors);
	}
}
