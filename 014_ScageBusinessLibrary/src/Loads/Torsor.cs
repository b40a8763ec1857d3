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
			_isEmpty = loads.IsEmpty;
		}

		// UnitsNet 5 takes no NaN, so an empty (cleared) torsor is marked here: setting N, MPos,
		// MNeg or V makes it non-empty.
		private bool _isEmpty;
		private Force _n;
		private Torque _mPos;
		private Torque _mNeg;
		private Force _v;

		public Force N { get => _n; set { _n = value; _isEmpty = false; } }

		public Torque MPos { get => _mPos; set { _mPos = value; _isEmpty = false; } }

		public Torque MNeg { get => _mNeg; set { _mNeg = value; _isEmpty = false; } }

		public Force V { get => _v; set { _v = value; _isEmpty = false; } }

		public Force VPos { get; set; }

		public Force VNeg { get; set; }

		public Force NPos { get; set; }

		public Force NNeg { get; set; }

		/// <summary>
		/// Only N, MPos, MNeg and V are checked. The Pos/Neg N and V values do not count.
		/// </summary>
		public bool IsEmpty => _isEmpty;

		/// <summary>
		/// N, MPos, MNeg and V go to zero and the torsor is empty.
		/// </summary>
		public void Clear()
		{
			FillWith(0);
			_isEmpty = true;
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
		/// Scales every component, including the Pos/Neg values.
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
