/*
 * A single calculator partial-factor row that keeps the shared row behaviour and changes only
 * notification. It sends a calculator data-changed message through the messenger resolved from the
 * service locator.
 */
using System;

using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary.CalcParameters;
using ViewModels.Messages;
using ViewModels.ViewModel.Shared;

namespace ViewModels.ViewModel.Calculator
{
	public class PartialFactorLineCalculatorViewModel : PartialFactorLineViewModel, IPartialFactorLineCalculatorViewModel
	{
		public PartialFactorLineCalculatorViewModel(Enum indentifier, IPartialFactorSet partialFactors) : base(indentifier, partialFactors)
		{
		}

		public override void Notify() => ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());
	}
}
