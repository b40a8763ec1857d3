using System;
using UnitsNet;

namespace ScageBusinessLibrary.Loads
{
	[Serializable]
	public class Torsor : ITorsor, IGenericCloneable<ITorsor>
	{
		public Torsor()
		{
			Clear();
		}

		private Torsor(ITorsor loads)
		{
			N = loads.N;
			V = loads.V;
			MPos = loads.MPos;
			MNeg = loads.MNeg;
			VPos = loads.VPos;
			VNeg = loads.VNeg;
			NPos = loads.NPos;
			NNeg = loads.NNeg;
		}

		public Force N { get; set; }

		public Torque MPos { get; set; }

		public Torque MNeg { get; set; }

		public Force V { get; set; }

		public Force VPos { get; set; }

		public Force VNeg { get; set; }

		public Force NPos { get; set; }

		public Force NNeg { get; set; }

		/// <summary>
		/// Only N, MPos, MNeg and V are checked. The Pos/Neg N and V values do not count.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				if (double.IsNaN(N.Value) && double.IsNaN(MPos.Value) && double.IsNaN(MNeg.Value))
				{
					return double.IsNaN(V.Value);
				}
				return false;
			}
		}

		public void Clear()
		{
			FillWith(double.NaN);
		}

		/// <summary>
		/// The NPos, NNeg, VPos and VNeg values are left as they are. In a new Torsor they stay at
		/// their default of zero.
		/// </summary>
		public void FillWith(double v)
		{
			N = Force.FromKilonewtons(v);
			V = Force.FromKilonewtons(v);
			MPos = Torque.FromKilonewtonMeters(v);
			MNeg = Torque.FromKilonewtonMeters(v);
		}

		/// <summary>
		/// Scales every component, including the Pos/Neg values. NaN stays NaN.
		/// </summary>
		public void Multiply(double multiplicator)
		{
			N *= multiplicator;
			NNeg *= multiplicator;
			NPos *= multiplicator;
			V *= multiplicator;
			VPos *= multiplicator;
			VNeg *= multiplicator;
			MPos *= multiplicator;
			MNeg *= multiplicator;
		}

		public ITorsor GetClone()
		{
			return new Torsor(this);
		}
	}
}
