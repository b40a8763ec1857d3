/*
 * Models a ring bar in a circular cage, whose needed length is its circumference inside the wall
 * plus the folding's additional length.
 */
using ScageBusinessLibrary.SharedCage;
using System;
using UnitsNet;

namespace ScageBusinessLibrary.CircularCage
{

	public class Ring : SteelBarObject, IRing
	{
	
		public Ring(ICircularCage parentCage, IRingFolding folding, IBarType barType) : base(parentCage, barType)
		{
			Folding = folding;
		}

		public  ICircularCage ParentCircularCage
		{
			get => ParentCage as ICircularCage;
		}

		public IRingFolding Folding { get; set; }

		/// <summary>
		/// The copy reuses the same Folding instance and copies only the bar type.
		/// </summary>
		public IRing GetCopy(ICircularCage parent)
		{
			return new Ring(parent, Folding, BarType.GetCopy());
		}

		public override Length GetTotalNeededBarLength()
		{
			// A missing parent cage or folding gives zero length.
			if (ParentCage == null || Folding == null)
			{
				return Length.Zero;
			}
			// Radius = wall diameter/2 − minimal wall distance − half the bar's overall diameter;
			// diameter 1.2 m, distance 0.05 m and a 20 mm bar give 2π·0.54 ≈ 3.39 m plus the
			// folding length.
			return 2 * Math.PI * (ParentCircularCage.WallGeom.Diameter / 2 - ParentCircularCage.CageProperties.MinimalDistanceWithWall - (BarType.OverallDiameter / 2)) + Folding.AdditionalLength;
		}
	}
}
