/*
 * Represents one circular cage element that holds longitudinal bar groups and transversal zones,
 * copies itself deeply under a new parent cage, and sums its mass from its zones and bar groups.
 */
using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.CircularCage
{
	public class CircularCageElement :
		CageElement<ICircularTransversalZone, ICircularLongitudinalBar>,
		ICircularCageElement
	{
		public CircularCageElement(ICircularCage parentCage) : base(parentCage)
		{
		}

		/// <summary>
		/// Is null when the parent cage is not an ICircularCage.
		/// </summary>
		public ICircularCage ParentCircularCage => ParentCage as ICircularCage;

		public ICircularCageElement GetCopy(ICircularCage parent)
		{
			// Number and vertical bounds are copied first; each bar group and zone is then copied
			// with the new element as its owner, so it points at the copy and not at this element.
			var result = new CircularCageElement(parent)
			{
				Number = Number,
				Ztop = Ztop,
				Zbottom = Zbottom
			};
			foreach (var item in _longitudinalBarItems)
			{
				result.AddLongitudinalBar(item.GetCopy(result),false);
			}
			foreach (var item in _transversalZoneItems)
			{
				result.AddTransversalZone(item.GetCopy(result));
			}
			return result;
		}

		public override Mass GetMass()
		{
			Mass result = Mass.Zero;
			foreach (var zone in _transversalZoneItems)
			{
				result += zone.GetMass();
			}
			foreach (var bar in _longitudinalBarItems)
			{
				result += bar.GetMass();
			}
			return result;
		}
	}
}
