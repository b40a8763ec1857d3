/*
 * Models a group of longitudinal bars spread around a circular section between two levels.
 * CreateBarsUsingWizard fills BarItems from the wizard's count, bar type, edge distance and start
 * angle. Mass and needed length then come from that list and the group height. GetCopy duplicates
 * the wizard, the bounds and the positioned bars under a new element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;
using Unity;
using ScageBusinessLibrary.CalcParameters;

namespace ScageBusinessLibrary.CircularCage
{
	public class CircularLongitudinalBar : 
		LongitudinalBar,
		ICircularLongitudinalBar
	{

		/// <summary>
		/// Marks this as the constructor Unity uses when resolving the type.
		/// </summary>
		[InjectionConstructor]
		public CircularLongitudinalBar(ICircularCageElement parentCageElement, ICircularLongitudinalBarWizard creationWizard) : base(parentCageElement)
		{
			BarItems = new List<IPositionedBarType>();
			CreationWizard = creationWizard;
		}


		public ICircularCage ParentCircularCage => ParentCage as ICircularCage;

		public ICircularCageElement ParentCircularCageElement => ParentCageElement as ICircularCageElement;


		public List<IPositionedBarType> BarItems {get;}

		public ICircularLongitudinalBarWizard CreationWizard { get; set; }

		public ICircularLongitudinalBar GetCopy(ICircularCageElement parent)
		{
			var result = new CircularLongitudinalBar(parent, CreationWizard.GetCopy()){
				Ztop=Ztop,
				Zbottom=Zbottom
			};
			foreach (var b in BarItems)
			{
				// Bars are copied against the new group's parent cage, with the new group as their
				// owner.
				result.BarItems.Add(b.GetCopy(result.ParentCircularCage, result));
			}
			return result;
		}

		public void CreateBarsUsingWizard(ICircularSectionGeometry sectionGeometry)
		{
			// Previous bars are discarded, so a second call regenerates the list rather than
			// appending to it; a count of zero leaves it empty.
			BarItems.Clear();
			double angle = 0;
			for (int i = 0; i < CreationWizard.N; i++)
			{
				PositionedBarType barItem;
				// Each bar gets its own copy of the bar type, so editing one bar does not change
				// the others.
				var tempBarType = CreationWizard.BarType.GetCopy();
				barItem = new PositionedBarType(sectionGeometry, ParentCircularCage,this, tempBarType);
				barItem.EdgeDistance = CreationWizard.Position;
				barItem.PolarAngle = Angle.FromDegrees(angle) + CreationWizard.AlphaZero;
				// Bars are spaced evenly over a full turn starting at AlphaZero: with N = 4 and
				// AlphaZero = 10°, the angles are 10°, 100°, 190° and 280°.
				angle += 360.0 / CreationWizard.N;
				BarItems.Add(barItem);
			}
		}

		public override Mass GetMass()
		{
			Mass result = Mass.Zero;
			// The absolute difference makes the result independent of which bound is higher.
			// Example: bounds of 2 m and 14 m with 8 bars at 2.47 kg/m give 12 × 2.47 × 8 = 237.1
			// kg.
			var height = Math.Abs(Ztop.Meters - Zbottom.Meters);
			foreach (var item in (BarItems))
			{
				result += height * item.BarType.LinearMass;
			}
			return result;
		}

		public override Length GetTotalNeededBarLength()
		{
			// Multiplies the group height by the bar count: 12 m with 8 bars gives 96 m.
			return Length.FromMeters(Math.Abs(Ztop.Meters - Zbottom.Meters) * BarItems.Count);
		}


	}
}
