using ScageBusinessLibrary.CalcParameters;
using ScageBusinessLibrary.SharedCage;
using UnitsNet;
using Math = System.Math;

namespace ScageBusinessLibrary.CircularCage
{
	/// <summary>
	/// A longitudinal bar placed by polar coordinates inside a circular section.
	/// </summary>
	public class PositionedBarType : SteelBarObject, IPositionedBarType
	{
		#region Properties

		public Length EdgeDistance { get; set; } = Length.Zero;
		public int Number { get; set; } = default;
		public Angle PolarAngle { get; set; } = Angle.Zero;

		private readonly ICircularLongitudinalBar _longitudinalBarParent;

		/// <summary>
		/// Distance radiale géométrique entre l'axe de la barre et l'axe du cercle
		/// </summary>
		public Length RadialCoordinate => _sectionGeometry.Diameter / 2 - EdgeDistance - BarType.OverallDiameter / 2;

		/// <summary>
		/// Coordonnée X de la barre dans le repère lié au puits
		/// </summary>
		public Length X => Length.FromMeters(Math.Round(RadialCoordinate.Meters * Math.Sin(PolarAngle.Radians), 3));
		/// <summary>
		/// Coordonnée Y de la barre dans le repère lié au puits
		/// </summary>
		public Length Y => Length.FromMeters(Math.Round(RadialCoordinate.Meters * Math.Cos(PolarAngle.Radians), 3));
		#endregion

		private readonly ICircularSectionGeometry _sectionGeometry;

		#region Constructor
		public PositionedBarType(ICircularSectionGeometry sectionGeometry, ICircularCage parentCage, ICircularLongitudinalBar longitudinalBarParent, IBarType barType) : base(parentCage, barType)
		{
			_longitudinalBarParent = longitudinalBarParent;
			_sectionGeometry = sectionGeometry;

		}

		#endregion

		/// <summary>
		/// The section geometry is shared, not copied.
		/// </summary>
		public IPositionedBarType GetCopy(ICircularCage parent, ICircularLongitudinalBar longitudinalBarParent)
		{
			return new PositionedBarType(_sectionGeometry, parent, longitudinalBarParent, BarType.GetCopy())
			{
				Number = Number,
				EdgeDistance = EdgeDistance,
				PolarAngle = PolarAngle
			};
		}

		#region Methods

		public override Length GetTotalNeededBarLength()
		{
			// The bar runs over the full height of its parent. A NaN end gives a length of zero.
			var barLength = Length.FromMeters(Math.Abs(_longitudinalBarParent.Ztop.Meters - _longitudinalBarParent.Zbottom.Meters));
			if (double.IsNaN(barLength.Value))
			{
				return Length.Zero;
			}
			return barLength;

		}

		#endregion
	}
}
