using System;
using UnitsNet;
using ScageBusinessLibrary.SharedCage;



namespace ScageBusinessLibrary.CircularCage
{
	/// <summary>
	/// A transversal zone made of rings, repeated NumberOfBars times at each transversal level.
	/// </summary>
	public class CircularTransversalZone : TransversalZone, ICircularTransversalZone
	{
		public int NumberOfBars { get; set; } = 1;

		public CircularTransversalZone(ICircularCageElement parentCageElement, IRing ring) : base(parentCageElement)
		{
			Ring = ring;
		}

		public ICircularCage ParentCircularCage
		{
			// The as cast already gives null when the parent has another type; the null test only
			// makes that explicit.
			get => ParentCage == null ? null : ParentCage as ICircularCage;
		}
		public ICircularCageElement ParentCircularCageElement
		{
			get => ParentCageElement == null ? null : ParentCageElement as ICircularCageElement;
		}

		/// <summary>
		/// Type des rings
		/// </summary>
		public IRing Ring { get; }

		public ICircularTransversalZone GetCopy(ICircularCageElement parent)
		{
			// The ring is copied onto the new parent cage, taken from the new parent element.
			return new CircularTransversalZone(parent, Ring.GetCopy(parent.ParentCircularCage))
			{
				Ztop = Ztop,
				Spacing = Spacing,
				NumberOfBars = NumberOfBars
			};
		}

		/// <summary>
		/// Méthode de calcul de la masse de la ZT courante
		/// </summary>
		/// <returns></returns>
		public override Mass GetMass()
		{
			var total = GetTransversalLevels().Count;
			// Mass = ring mass × rings per level × number of levels.
			return Ring.GetMass() * NumberOfBars * total;
		}

		/// <summary>
		/// Méthode de calcul de la section d'acier qui croit le mur par mètre linéaire
		/// </summary>
		/// <returns></returns>

		public override Area GetTranversalAvailableSection()
		{
			// Section per metre: NumberOfBars × 2 legs × bar section / spacing. For example, 1 × 2
			// × 1.13 / 0.2 = 11.3 cm²/m.
			return Area.FromSquareCentimeters(NumberOfBars * 2 * Ring.BarType.NominalSection.SquareCentimeters / Spacing.Meters);
		}
	}
}
