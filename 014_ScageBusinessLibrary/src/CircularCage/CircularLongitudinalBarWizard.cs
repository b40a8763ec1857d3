using ScageBusinessLibrary.SharedCage;
using UnitsNet;

namespace ScageBusinessLibrary.CircularCage
{
	/// <summary>
	/// Default values mark the input as unset: N is int.MaxValue and the lengths and angles are
	/// zero (UnitsNet 5 takes no NaN).
	/// </summary>
	public class CircularLongitudinalBarWizard : ICircularLongitudinalBarWizard
	{

		public int N { get; set; } = int.MaxValue;

		public Length Position { get; set; } = Length.Zero;
		public Angle AlphaZero { get; set; } = Angle.Zero;
		public CircularLongitudinalBarWizard(IBarType barType)
		{
			BarType = barType;
		}

		public IBarType BarType { get; set; }

		/// <summary>
		/// The bar type is copied; the other members are value types.
		/// </summary>
		public ICircularLongitudinalBarWizard GetCopy()
		{
			return new CircularLongitudinalBarWizard(BarType.GetCopy())
			{
				N = N,
				Position = Position,
				AlphaZero = AlphaZero
			};
		}

	}

}
