/*
 * Keeps a list of T-section design line view models in step with the calculator's DesignParameters
 * list, matched by position. SetDatas rebuilds the lines from the stored parameters. AddLine and
 * RemoveLine change both lists together. Changes are broadcast as a DataChangedCalculatorMessage
 * through the messenger from the service locator.
 */
using Common;
using CommonServiceLocator;
using CommunityToolkit.Mvvm.Messaging;
using ScageBusinessLibrary;
using ScageBusinessLibrary.Options;
using ScageBusinessLibrary.Wall;
using System;
using System.Collections.Generic;
using SydeNo.ViewModels;
using UnitsNet.Units;
using ViewModels.Messages;
using ViewModels.ViewModel.Data;
using ViewModels.ViewModel.Shared;


namespace ViewModels.ViewModel.Calculator
{
	public class CalculatorTSectionDesignViewModel : DesignViewModel<ISectionCalculationParameters, ITSectionLineDesignViewModel>, ICalculatorTSectionDesignViewModel
	{
		[Unity.InjectionConstructor]
		public CalculatorTSectionDesignViewModel(IScageFile scageFile)
			: base(scageFile)
		{}

		/// <summary>
		/// The setter ignores its value, so IsReadOnly is always false and IsNotReadOnly always
		/// true.
		/// </summary>
		public bool IsReadOnly { get => false; set { } }
		public bool IsNotReadOnly
		{ get => !IsReadOnly; }

		/// <summary>
		/// The old lines are disposed before the data is reloaded and are cleared only afterwards.
		/// With no stored parameters and addNewLine false, the list stays empty and the selection
		/// is left untouched.
		/// </summary>
		public override void SetDatas(IScageFile scageFile, bool addNewLine)
		{
            foreach (var l in DesignLines)
				l.Dispose();
			SetDatas(scageFile);

            DesignLines.Clear(); 

            if (Calculator!.DesignParameters.Count == 0)
			{
				if (addNewLine)
				{
					AddLine(); SelectedLineDesignViewModel = DesignLines[0];
				}
            }
			else
			{
				foreach (var p in Calculator!.DesignParameters)
					AddDesignLine(p);
                SelectedLineDesignViewModel = DesignLines[0];
            }
			
		}
		protected override void RemoveLine(ITSectionLineDesignViewModel line)
		{
			// The position in DesignLines equals the position in DesignParameters because both
			// lists are filled in the same order. A line that is not in the list changes nothing.
			int index = DesignLines.IndexOf(line); if (index == -1) return;	line.Dispose(); DesignLines.Remove(line);
            Calculator!.DesignParameters.RemoveAt(index);
            OnPropertyChanged(nameof(DesignLines));
            Notify();
        }

		protected override void AddLine()
		{
            var newParams = ServiceLocator.Current.GetInstance<ISectionCalculationParameters>();

            AddDesignLine(newParams);
			// The line is created before its parameters join the calculator's list, keeping
			// positions aligned.
			Calculator!.DesignParameters.Add(newParams);
			Update();
        }

		protected override IReinforcedConcreteCalculator Calculator { get => _context.ReinforcedConcreteCalculator; }
		public override void Notify() => ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage());

		/// <summary>
		/// Numbering uses Count + 1 at creation, so a third line gets 3. Every line shares the
		/// calculator's TSectionGeometry.
		/// </summary>
		protected ITSectionLineDesignViewModel CreateLineDesign(ISectionCalculationParameters fromParams) =>
			new TSectionLineDesignViewModel(DesignLines.Count + 1, _context, Calculator!.CalculationParameters.TSectionGeometry, fromParams, () => ServiceLocator.Current.GetInstance<IMessenger>().Send(new DataChangedCalculatorMessage())) 
            { UndoRootValue = UndoRootValue };

		private void AddDesignLine(ISectionCalculationParameters fromParams)
		{
			var line = CreateLineDesign(fromParams);
			// Messaging is connected before the line becomes visible in DesignLines.
			line.ConnectMessaging();
			DesignLines.Add(line);
		}

        protected override void ManagedDispose()
		{
			base.ManagedDispose();
			// Lines are disposed after the base cleanup.
			foreach(var l in DesignLines)
				l.Dispose();
		}
    }
}
